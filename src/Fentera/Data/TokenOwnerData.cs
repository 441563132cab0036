using System;

namespace Fentera.Data
{
    // A token won in the run and not yet banked: whose token it is (the token owner's id) and where it lies.
    [Serializable]
    public class TokenOwnerData
    {
        public string Id;
        public TokenInstanceData TokenInstanceData;
    }

    // Where a pending token lies: the index of its place in the token bowl.
    [Serializable]
    public class TokenInstanceData
    {
        public int BowlIndex;
    }
}
