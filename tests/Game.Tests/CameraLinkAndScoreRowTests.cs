/*
 * Each test builds its objects directly from new GameObjects and components, without loading a
 * scene. Boot's Set helper, imported with using static, assigns private serialized fields by name,
 * as the editor would. The camera test advances time only through EngineLoop.Step, so blend
 * progress follows from the step lengths it passes. The score test reads private fields back
 * through reflection to check which arrow sprite each diff display chose.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static Host.Boot;

namespace Game.Tests
{
    // The card camera keeps a stack of placements and blends to the top one over the duration it is given.
    // A typed asset bundle link (the first commit's LevelPropAssetBundleLink) finds its asset in its default
    // bundle when the link names none. The first commit's score row compares a run with the best run and the
    // score values show the change.
    public class CameraLinkAndScoreRowTests
    {
        /// <summary>
        /// Each placement is its own object whose world position the test sets. After a blend
        /// finishes, the card camera's position matches the top placement's position.
        /// </summary>
        private static FixedCamera Placement(Vector3 a_position)
        {
            GameObject go = new GameObject("placement");
            go.transform.position = a_position;
            return go.AddComponent<FixedCamera>();
        }

        [Fact]
        public void CardCameraBlendsToTheTopPlacementAndBackWhenItIsRemoved()
        {
            CardCamera cardCamera = new GameObject("card camera").AddComponent<CardCamera>();
            FixedCamera table = Placement(Vector3.zero);
            FixedCamera map = Placement(new Vector3(0f, 10f, 0f));

            // The table placement is added with a zero duration, so it takes effect at once. The
            // map placement, added second, becomes the top placement and starts a one-second blend
            // from y 0 to y 10.
            cardCamera.Add(table, 0f);
            cardCamera.Add(map, 1f);
            Assert.True(cardCamera.IsActiveCameraBlending);
            // A quarter-second step is a quarter of the one-second blend. The camera should be
            // strictly between the two placements, and the 0.1 to 9.9 range excludes both end
            // points.
            EngineLoop.Step(0.25f);
            Assert.InRange(cardCamera.transform.position.y, 0.1f, 9.9f);
            // Four more quarter-second steps bring the total to 1.25 seconds, which is past the
            // one-second duration. The blend must be finished by then, with y at 10 to three
            // decimals.
            for (int i = 0; i < 4; i++)
                EngineLoop.Step(0.25f);
            Assert.False(cardCamera.IsActiveCameraBlending);
            Assert.Equal(10f, cardCamera.transform.position.y, 3);

            // Removing the top placement with a zero duration returns the camera to the table at
            // once, without a step.
            cardCamera.Remove(map, 0f);
            Assert.Same(table, cardCamera.TopCamera);
            Assert.Equal(0f, cardCamera.transform.position.y, 3);
        }

        [Fact]
        public void LevelPropLinkResolvesFromItsDefaultBundle()
        {
            AssetBundleManager manager = new GameObject("bundles").AddComponent<AssetBundleManager>();
            GameObject ruin = new GameObject("ruin");
            LevelProp prop = ruin.AddComponent<LevelProp>();
            // The asset is registered only in the "levelprops" bundle. The link "ruin" names no
            // bundle, so it resolves only if that bundle is the link's default one.
            manager.RegisterAsset("levelprops", "ruin", ruin);

            LevelPropAssetBundleLink link = new LevelPropAssetBundleLink { AssetBundleLink = "ruin" };

            Assert.False(link.IsNull);
            Assert.Equal("ruin", link.Name);
            Assert.Same(prop, link.ResolveAsync().GetAsset<LevelProp>());
            // This link names a bundle in which nothing is registered, so resolving it gives null
            // rather than falling back to the default bundle.
            Assert.Null(new LevelPropAssetBundleLink { AssetBundleLink = "otherbundle:ruin" }.Resolve<LevelProp>());
        }

        /// <summary>
        /// The label, arrow sprite and sprite names are private fields, so they are set by name.
        /// The arrow sits on its own child object, which lets the test check its active state apart
        /// from the diff display.
        /// </summary>
        private static UIScoreDisplayDiff Diff()
        {
            GameObject go = new GameObject("diff");
            UIScoreDisplayDiff diff = go.AddComponent<UIScoreDisplayDiff>();
            Set(diff, "m_valueLabel", go.AddComponent<UILabel>());
            Set(diff, "m_changeSprite", new GameObject("arrow").AddComponent<UISprite>());
            Set(diff, "m_negativeSpriteName", "down");
            Set(diff, "m_positiveSpriteName", "up");
            return diff;
        }

        [Fact]
        public void ScoreRowShowsHowTheRunComparesWithTheBestRun()
        {
            UIScoreDisplayRow row = new GameObject("row").AddComponent<UIScoreDisplayRow>();
            UIScoreDisplayDiff prevTally = Diff(), bestTally = Diff(), prevScore = Diff(), bestScore = Diff();
            Set(row, "m_prevRunTallyDiff", prevTally);
            Set(row, "m_bestRunTallyDiff", bestTally);
            Set(row, "m_prevRunScoreDiff", prevScore);
            Set(row, "m_bestRunScoreDiff", bestScore);

            // The asserts read the first argument back as the previous run's tally and the last as
            // the best run's score.
            row.SetData(3, 5, 10, 7);

            Assert.Equal(3, row.PrevRunTallyValue);
            Assert.Equal(7, row.BestRunScoreValue);
            // m_changeSprite is a private instance field, so it can be read only through
            // reflection with Instance and NonPublic flags.
            UISprite tallyArrow = (UISprite)typeof(UIScoreDisplayDiff).GetField("m_changeSprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prevTally);
            UISprite scoreArrow = (UISprite)typeof(UIScoreDisplayDiff).GetField("m_changeSprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prevScore);
            UISprite bestArrow = (UISprite)typeof(UIScoreDisplayDiff).GetField("m_changeSprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bestScore);
            // The previous-run tally diff shows the negative sprite and the previous-run score
            // diff the positive one. The best-run score diff's arrow object is deactivated instead
            // of being given a sprite.
            Assert.Equal("down", tallyArrow.spriteName);
            Assert.Equal("up", scoreArrow.spriteName);
            Assert.False(bestArrow.gameObject.activeSelf);
        }
    }
}
