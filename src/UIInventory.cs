using System.Collections.Generic;
using UnityEngine;

// The inventory screen: a stack of states (closed while playing) over the card containers the equipment is
// shown in.
public class UIInventory : SimpleStackStateMachine<UIInventoryState>
{
    public static UIInventory Instance { get; private set; }

    [SerializeField]
    private CardContainer[] m_containers = new CardContainer[0];

    public IEnumerable<CardContainer> Containers
    {
        get { return m_containers; }
    }

    private void OnEnable()
    {
        // The most recently enabled inventory becomes the instance.
        Instance = this;
    }

    // It starts closed, as while playing.
    private void Start()
    {
        Push<UIInventoryState_Closed>();
    }

    private void OnDestroy()
    {
        // Only the current instance clears it, so destroying an older one leaves the newer one in
        // place.
        if (Instance == this)
        {
            Instance = null;
        }
    }
}

public class UIInventoryState : SimpleState
{
}

// The inventory while it is not open
public class UIInventoryState_Closed : UIInventoryState
{
}
