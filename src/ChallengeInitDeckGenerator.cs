/*
 * AllPasses yields only the PinnedPass that InitPasses creates. InitPasses must therefore run
 * before the passes are enumerated, or a null pass is yielded.
 */
using System.Collections.Generic;

public class ChallengeInitDeckGenerator<T> : DeckGenerator<T> where T : Card
{
    private PinnedPass m_pinnedPass;

    public ChallengeInitDeckGenerator(Data a_data) : base(a_data) { }

    protected override IEnumerable<Pass> AllPasses {
        get {
            yield return m_pinnedPass;
        }
    }

    protected override void InitPasses(Data a_data) {
        m_pinnedPass = new PinnedPass();
    }
}
