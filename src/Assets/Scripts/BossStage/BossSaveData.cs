using System;

namespace Fentera.Data
{
    // What BossNames saves with a run in progress (BossNames.Save / Load).
    [Serializable]
    public class BossSaveData
    {
    }
}
