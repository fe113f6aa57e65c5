using System.Collections.Generic;
using System.Linq;
using Anima2D;
using Example;
using HamsterZombies.UI;
using HamsterZombies.Zombies;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scenes
{
    // The parts the scenes hold for their own behaviour, each driven where the example's scenes hold it.
    public class PartsTests : GameTest
    {
        static GameObject Find(string name) => Commands.Find(name, 1, false);

        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.001f) =>
            Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");

        // The scene's grid is sized from its corners, its mesh lies on them, a placement colours the tapped cell.
        [Fact]
        public void MapGrid_SizedFromItsCorners_MeshColoursTheTappedCell()
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 2); PlayerPrefs.SetInt("Mine_manualWeaponLevel", 1); });
            Do("wait 0.1");
            var grid = MapGrid.Instance;
            Assert.Equal((6, 5), (grid.Columns, grid.Rows));            // 5 cells across; 4 m / 0.99 -> 4 rows
            Assert.Equal(0.94f, grid.CellSize, 4);                      // (5 - 6 x 0.05) / 5
            Near(SampleScene.Cell(0, 0), grid.GetCellPosition(0, 0));
            Near(SampleScene.Cell(4, 3), grid.GetCellPosition(4, 3));

            var filter = Find("gridMesh").GetComponent<MeshFilter>();
            Near(new Vector3(SampleScene.GridLeft, SampleScene.GridBottom, 0), filter.transform.position);
            Mesh mesh = filter.mesh;
            Assert.Equal(5 * 4 + 6 * 4 + 20 * 4, mesh.vertices.Length);    // row lines, column lines, cells
            Assert.Equal((5 + 6 + 20) * 6, mesh.triangles.Length);
            Assert.Equal(80, mesh.colors32.Count(c => c.a == 0));           // cells clear, lines opaque
            Assert.False(grid.IsGridActive);

            Assert.Equal("", Do("click usablesWeapnsButton", "click useButton 1"));
            Assert.True(grid.IsGridActive);
            var cell = SampleScene.Cell(3, 2);
            Do($"tap {cell.x} {cell.y}");
            var marked = Enumerable.Range(0, filter.mesh.vertices.Length)
                .Where(i => filter.mesh.colors32[i].Equals(new Color32(255, 190, 160, 180)))
                .Select(i => filter.transform.position + filter.mesh.vertices[i]).ToList();
            Assert.Equal(4, marked.Count);                                   // the cell's own quad
            Near(cell + new Vector3(-0.47f, -0.47f, 0), new Vector3(marked.Min(v => v.x), marked.Min(v => v.y), 0));
            Near(cell + new Vector3(0.47f, 0.47f, 0), new Vector3(marked.Max(v => v.x), marked.Max(v => v.y), 0));

            Do("click Cancel");
            Assert.Equal(80, filter.mesh.colors32.Count(c => c.a == 0));
            Assert.False(grid.IsGridActive);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // A tap just inside a cell's lower-left edge picks that cell (a tap there on row 0 must not cancel).
        [Fact]
        public void MapGrid_ATapNearACellsLowerLeftEdgePicksThatCell()
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 2); PlayerPrefs.SetInt("Mine_manualWeaponLevel", 1); });
            Assert.Equal("", Do("wait 0.1", "click usablesWeapnsButton", "click useButton 1"));
            var cell = SampleScene.Cell(3, 2);
            Do($"tap {cell.x - 0.44f} {cell.y - 0.44f}");                  // 0.03 inside the cell's corner
            Near(cell, Commands.Find("Mine(Clone)").transform.position);

            cell = SampleScene.Cell(1, 0);
            Do($"tap {cell.x - 0.44f} {cell.y - 0.44f}");
            Assert.NotNull(Commands.Find("Mine(Clone)"));
            Near(cell, Commands.Find("Mine(Clone)").transform.position);
        }

        // On the stand-in's 9:16 screen the field keeps full size and the grid mesh is not rescaled.
        [Fact]
        public void GameScaler_KeepsTheFieldFullSizeOnA9By16Screen()
        {
            typeof(GameScaler).GetProperty(nameof(GameScaler.ScaledSize)).SetValue(null, 0f);
            Start("SampleScene");
            Do("wait 0.1");
            Assert.Equal(1f, GameScaler.ScaledSize);
            Assert.Equal(Vector3.one, Find("Field").transform.localScale);
            var mesh = Find("gridMesh").GetComponent<MeshFilter>().mesh;
            Assert.Equal(5f, mesh.vertices.Max(v => v.x), 4);
        }

        // The background strip scrolls at half the camera's x and wraps its tiles around.
        [Fact]
        public void SpriteCycleParallax_LoopsTheBackgroundAfterTheCamera()
        {
            Start("SampleScene");
            var camera = Find("Main Camera").transform;
            Transform tile1 = Find("backgroundTile1").transform, tile2 = Find("backgroundTile2").transform;
            Do("wait 0.1");
            Assert.Equal((0f, 6.4f), (tile1.localPosition.x, tile2.localPosition.x));

            camera.position = new Vector3(3, 2, -10);
            Do("wait 0.1");
            Assert.Equal(1.5f, tile1.localPosition.x, 4);
            Assert.Equal(7.9f, tile2.localPosition.x, 4);

            camera.position = new Vector3(-20, 2, -10);                    // scroll -10 of a 12.8 strip
            Do("wait 0.1");
            Assert.Equal(2.8f, tile1.localPosition.x, 4);                  // -10 wraps to 2.8
            Assert.Equal(-3.6f, tile2.localPosition.x, 4);
        }

        // The king's shadow stays under him.
        [Fact]
        public void Follow_KeepsTheShadowUnderTheKing()
        {
            Start("SampleScene");
            var king = Find("hamsterKing").transform;
            var shadow = Find("kingShadow").transform;
            Do("wait 0.1");
            Near(king.position + new Vector3(0, -0.3f, 0.1f), shadow.position);
            king.position = new Vector3(1, -3, 0);
            Do("wait 0.1");
            Near(new Vector3(1, -3.3f, 0.1f), shadow.position);
        }

        // A character turns to the horizontal input, keeps its facing without input, and drives Forward.
        [Fact]
        public void CharacterMotion_FacesTheHorizontalInput()
        {
            var go = new GameObject("character");
            var animator = go.AddComponent<Animator>();
            go.AddComponent<CharacterMotion>();

            EngineHost.SetAxis("Horizontal", -0.5f);
            EngineHost.Step();
            Assert.Equal(180f, go.transform.localEulerAngles.y, 3);
            Assert.Equal(0.5f, animator.GetFloat("Forward"));

            EngineHost.SetAxis("Horizontal", 0f);
            EngineHost.Step();
            Assert.Equal(180f, go.transform.localEulerAngles.y, 3);
            Assert.Equal(0f, animator.GetFloat("Forward"));

            EngineHost.SetAxis("Horizontal", 1f);
            EngineHost.Step();
            Assert.Equal(0f, go.transform.localEulerAngles.y, 3);
            Assert.Equal(1f, animator.GetFloat("Forward"));
        }

        // A blood effect shown by a hit plays its sound; the pool's others stay silent.
        [Fact]
        public void PlaySound_PlaysWhenTheEffectIsShown()
        {
            Start("SampleScene");
            Do("wait 7");
            var sources = Commands.All().Where(g => g.name == "ZombieBlood(Clone)").Select(g => g.GetComponent<AudioSource>()).ToList();
            Assert.NotEmpty(sources);
            sources.ForEach(s => s.Stop());                                // earlier sounds have ended
            var zombie = Commands.Find("Zombie1(Clone)");
            Do($"tap {zombie.transform.position.x} {zombie.transform.position.y}");
            var shown = Assert.Single(sources, s => s.gameObject.activeSelf);
            Assert.Equal(new[] { shown }, sources.Where(s => s.isPlaying));
        }

        // A tab disabled by a challenge tints its own image and its icon.
        [Fact]
        public void MultiImageButton_TintsAllItsImages()
        {
            Start("MenuScene");
            Assert.Equal("", Do("click showChallenges", "click startChallenge 1", "wait 0.5"));
            var premium = Find("premiumButton");
            Assert.False(premium.GetComponent<Button>().interactable);
            var disabled = ColorBlock.defaultColorBlock.disabledColor;
            Assert.Equal(disabled, premium.GetComponent<Image>().color);
            Assert.Equal(disabled, premium.transform.GetChild(0).GetComponent<Image>().color);
            Assert.Equal(Color.white, Find("usablesWeapnsButton").transform.GetChild(0).GetComponent<Image>().color);
        }

        // A zombie killed by a tap enters "Death", whose behaviour disables it.
        [Fact]
        public void ZombieDeathBehaviour_DisablesTheKilledZombie()
        {
            Start("SampleScene");
            Do("wait 7");
            var zombie = Commands.Find("Zombie1(Clone)");
            Assert.NotNull(zombie);
            Do($"tap {zombie.transform.position.x} {zombie.transform.position.y}");
            Assert.False(zombie.GetComponent<Zombie>().Alive);
            Assert.True(zombie.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"));
            Assert.False(zombie.activeSelf);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // The hand control sits on the hand bone, in the same frame the IK poses it.
        [Fact]
        public void Control_FollowsItsBone()
        {
            Start("SampleScene");
            Do("wait 0.1");
            var hand = Find("hand").transform;
            var control = Find("handControl").transform;
            Near(hand.position, control.position);
            Assert.Equal(hand.rotation, control.rotation);

            var before = hand.rotation;
            Find("grabPoint").transform.localPosition = new Vector3(0.3f, 0.3f, 0);   // the arm reaches elsewhere this frame
            EngineHost.Step();
            Assert.NotEqual(before, hand.rotation);
            Near(hand.position, control.position);
            Assert.Equal(hand.rotation, control.rotation);
        }

        // The group drives the king's arm IK, then his tail IK, once a frame each.
        [Fact]
        public void IkGroup_UpdatesItsIkInOrder()
        {
            Start("SampleScene");
            Do("wait 0.1");
            var log = new List<string>();
            Ik2D arm = Find("armIk").GetComponent<Ik2D>(), tail = Find("tailIk").GetComponent<Ik2D>();
            Assert.False(arm.enabled || tail.enabled);
            arm.solver = new Recorder { name = "arm", log = log };
            tail.solver = new Recorder { name = "tail", log = log };
            EngineHost.Step();
            EngineHost.Step();
            Assert.Equal(new[] { "arm", "tail", "arm", "tail" }, log);
        }

        class Recorder : IkSolver2D
        {
            public string name; public List<string> log;
            protected override void DoSolverUpdate() => log.Add(name);
        }

        // The limb solver puts the king's hand on his grab point.
        [Fact]
        public void IkSolver2DLimb_ReachesTheGrabPoint()
        {
            Start("SampleScene");
            var hand = Find("hand").GetComponent<Bone2D>();
            var grab = Find("grabPoint").transform;
            Assert.True(Vector3.Distance(hand.endPosition, grab.position) > 0.3f);
            Do("wait 0.1");
            Near(grab.position, hand.endPosition, 0.01f);
        }

        // The CCD solver bends the king's tail toward its target (just out of reach).
        [Fact]
        public void IkSolver2DCCD_TurnsTheTailToItsTarget()
        {
            Start("SampleScene");
            var tip = Find("tail3").GetComponent<Bone2D>();
            var target = Find("tailTarget").transform;
            Assert.True(Vector3.Distance(tip.endPosition, target.position) > 0.5f);
            Do("wait 1");
            Assert.True(Vector3.Distance(tip.endPosition, target.position) < 0.05f, $"tip {tip.endPosition}, target {target.position}");
        }
    }
}
