/*
 * Enables or disables the MeshRenderer and SkinnedMeshRenderer on named attach nodes of a model.
 * Play ignores the model passed in and instead takes the first active child of this object's
 * parent that has a Model, which can be this object itself. It does nothing when no such child is
 * found.
 */
using UnityEngine;

public class ShowHideRenderer : ShaderProperty
{
    [SerializeField] AttachActive[] m_nodes;

    public override bool IsActive { get { return false; } }

    public override void Play(Model a_model)
    {
        Model ParentModel = null;
        if(transform.parent != null)
        {
            Transform parent = transform.parent;
            int childCount = parent.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                Transform childTransform = parent.GetChild(i);
                if (childTransform.gameObject.activeInHierarchy)
                {
                    Model model = childTransform.GetComponent<Model>();
                    if (model != null)
                    {
                        ParentModel = model;
                        break;
                    }
                }
            }
        }

        if (ParentModel == null)
        {
            return;
        }

        for (int j = 0; j < m_nodes.Length; ++j)
        {
            AttachActive attachNodeActive = m_nodes[j];

            if (!string.IsNullOrEmpty(attachNodeActive.attachNode))
            {
                Transform attachNode = ParentModel.FindAttachNode(attachNodeActive.attachNode);
                // A lookup result equal to the model's own transform is skipped, so the model
                // root's renderers are never switched here.
                if (attachNode != ParentModel.transform)
                {
                    MeshRenderer mesh = attachNode.GetComponent<MeshRenderer>();
                    if (mesh != null)
                    {
                        mesh.enabled = attachNodeActive.active;
                    }

                    SkinnedMeshRenderer sMesh = attachNode.GetComponent<SkinnedMeshRenderer>();
                    if (sMesh != null)
                    {
                        sMesh.enabled = attachNodeActive.active;
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class AttachActive
    {
        /// <summary>
        /// Attach node name, where empty skips the entry, and the enabled state to give its
        /// renderers.
        /// </summary>
        public string attachNode;
        public bool active;
    }
}
