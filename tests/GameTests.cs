// One test a job, driving the scene that the example builds through the stand-in's frame step.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test rebuilds the scene with Program.Build, which clears the shared object list, so no
/// objects carry over between tests.
/// </summary>
public class GameTests {
	static T Find<T> (string name) => GameObject.Find(name).GetComponent<T>();
	static pinSpawner Spawner => Find<pinSpawner>("pinSpawner");
	/// <summary>
	/// The spawner's own object comes first, then its children in the order they were parented.
	/// </summary>
	static pinScript[] Pins () => Spawner.GetComponentsInChildren<pinScript>();
	static string Shown (string text) => Find<Text>(text).text;
	static void Click (string button) => Find<Button>(button).onClick.Invoke();

	/// <summary>
	/// Build only creates objects; one Step then runs each active behaviour's Start and Update
	/// before any check.
	/// </summary>
	static void Start (int pins = 10) {
		Program.Build(pins);
		Engine.Step();
	}

	static void Run (int frames) {
		for (int i = 0; i < frames; i++) Engine.Step();
	}

	/// <summary>
	/// Compares each axis to three decimal places, since row spacing and rotations come from float
	/// math.
	/// </summary>
	static void Near (float x, float y, float z, Vector3 v) {
		Assert.Equal(x, v.x, 3);
		Assert.Equal(y, v.y, 3);
		Assert.Equal(z, v.z, 3);
	}

	[Fact]
	public void Pins_are_set_in_rows_of_1_2_3_and_4_with_the_gutter_lane_behind () {
		Start();
		pinScript[] pins = Pins();
		Assert.Equal(10, pins.Length);
		int n = 0;
		for (int row = 0; row < 4; row++) {
			// Row r sits at z = r·0.925·0.866 with pins 0.925 apart in x from +0.4625·r; row 2
			// gives x 0.925, 0 and -0.925 at z about 1.602.
			for (int k = 0; k <= row; k++) Near(row * 0.4625f - k * 0.925f, 1, row * 0.925f * 0.8660254f, pins[n++].transform.position);
		}
		// z = 4·0.925 + 0.695 = 4.395, centred on the lane.
		Near(0, 0, 4 * 0.925f + 0.695f, Find<Transform>("gutter").position);
	}

	/// <summary>
	/// A request of 3 is raised to 10, 1001 is lowered to 1000 and 12 is kept.
	/// </summary>
	[Theory]
	[InlineData(3, 10)]
	[InlineData(12, 12)]
	[InlineData(1001, 1000)]
	public void The_pin_count_is_held_between_10_and_1000 (int asked, int placed) {
		Start(asked);
		Assert.Equal(placed, Pins().Length);
		Assert.Equal(placed, Spawner.GetStandPins());
	}

	[Fact]
	public void Holding_S_fells_every_pin () {
		Start();
		Engine.Step(KeyCode.S);
		Run(2);
		Assert.Equal("Strike", Shown("strike"));
		Assert.Equal("Combo : 10", Shown("combo"));
	}

	[Fact]
	public void A_strike_scores_10_and_a_new_set_stands_once_the_pins_are_still_for_4_seconds () {
		Start();
		pinScript[] old = Pins();
		Engine.Step(KeyCode.S);
		// At 200 frames (about 3.3 s) nothing is scored yet; by 250 (about 4.2 s) the pins have
		// been still for 4 seconds and the ten fallen are scored.
		Run(200);
		Assert.Equal("UserScore : 0", Shown("score"));
		Run(50);
		Assert.Equal("UserScore : 10", Shown("score"));
		Assert.Equal(10, Spawner.GetStandPins());
		// The new set is all new objects: no old pin is still under the spawner.
		Assert.Empty(Pins().Intersect(old));
	}

	[Fact]
	public void Fallen_pins_are_scored_and_removed_and_the_standing_ones_stood_upright () {
		Start();
		pinScript[] pins = Pins();
		// A 90° tilt about X lays pins 0 to 2 flat, while pin 9 at 30° still counts as standing.
		foreach (pinScript pin in pins.Take(3)) pin.transform.rotation = Quaternion.Euler(90, 0, 0);
		pins[9].transform.rotation = Quaternion.Euler(30, 0, 0);
		Run(200);
		Assert.Equal("", Shown("strike"));
		Assert.Equal("Combo : 3", Shown("combo"));
		// A pin that falls starts the 4 seconds again.
		pins[3].transform.rotation = Quaternion.Euler(0, 0, 90);
		Run(200);
		Assert.Equal("UserScore : 0", Shown("score"));
		Run(50);
		// Pins 0 to 3 are scored and removed, pins 4 to 9 remain in order, and pin 9's lean is
		// undone.
		Assert.Equal("UserScore : 4", Shown("score"));
		Assert.Equal(pins.Skip(4), Pins());
		Near(0, 1, 0, pins[9].transform.up);
	}

	[Fact]
	public void The_deathblow_sends_the_ball_past_the_pins_and_it_comes_back_after_the_turn () {
		Start();
		Transform ball = Find<Transform>("ball");
		Click("deathblow");
		// The click leaves the ball moving at 100 units a second along Z.
		Assert.Equal(new Vector3(0, 0, 100), ball.GetComponent<Rigidbody>().velocity);
		Run(30);
		Assert.True(ball.position.z > Pins().Max(pin => pin.transform.position.z));
		// Once the turn ends the ball is back at its start and still; with no pin down the score
		// stays 0 and all ten stand.
		Run(250);
		Near(0, 0, -20, ball.position);
		Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
		Assert.Equal("UserScore : 0", Shown("score"));
		Assert.Equal(10, Spawner.GetStandPins());

		// With the spawner away from the origin, a ball short of its pins starts no throw.
		Program.Build(10);
		Spawner.transform.position = new Vector3(0, 0, 30);
		Engine.Step();
		ball = Find<Transform>("ball");
		ball.position = new Vector3(0, 0, 10);
		// The ball stays at z 10 through 300 frames, so no turn ever ended and returned it to z
		// -20.
		Run(300);
		Near(0, 0, 10, ball.position);
	}

	[Fact]
	public void A_standing_pin_outside_the_walls_counts_as_fallen () {
		Start();
		pinScript[] pins = Pins();
		// The walls: x within 6.85, y within 5, z from -5 to 5 past the back row.
		Vector3[] places = {
			new Vector3(7, 1, 0), new Vector3(-7, 1, 0), new Vector3(0, 6, 0), new Vector3(0, -6, 0),
			new Vector3(0, 1, 7.5f), new Vector3(0, 1, -5.5f), new Vector3(6.8f, 4.9f, 7.3f), new Vector3(-6.8f, -4.9f, -4.9f),
		};
		for (int i = 0; i < places.Length; i++) pins[i].transform.position = places[i];
		Engine.Step();
		// Only the two places inside every bound keep a pin standing; six are out, so 10 - 6 = 4
		// stand.
		Assert.Equal(new[] { false, false, false, false, false, false, true, true }, pins.Take(8).Select(pin => pin.GetStandFlag()));
		Assert.Equal(4, Spawner.GetStandPins());
	}

	[Theory]
	[InlineData("menu")]
	[InlineData("scoreboard")]
	[InlineData("helper")]
	public void The_menu_score_board_and_helper_buttons_show_the_option_widget (string button) {
		Start();
		GameObject widget = GameObject.Find("widget");
		Assert.False(widget.activeSelf);
		Click(button);
		Assert.True(widget.activeSelf);
	}

	[Fact]
	public void The_gutter_lane_starts_as_gatterOnOff_says_and_its_button_hides_and_shows_it () {
		Start();
		GameObject lane = GameObject.Find("gutter");
		Assert.True(lane.activeSelf);
		Click("gatter");
		Assert.False(lane.activeSelf);
		Click("gatter");
		Assert.True(lane.activeSelf);

		Program.Build(10);
		// Changed between Build and the first Step, which then leaves the lane hidden.
		typeof(UIController).GetField("gatterOnOff", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Find<UIController>("UI"), false);
		Engine.Step();
		Assert.False(GameObject.Find("gutter").activeSelf);
	}

	[Fact]
	public void The_viewer_turns_one_degree_about_Y_a_frame () {
		Start();
		// The Step in Start plus 89 more make 90 frames, so 90° about Y turns (0, 0, 1) into (1,
		// 0, 0).
		Run(89);
		Near(1, 0, 0, Find<Transform>("viewer").rotation * new Vector3(0, 0, 1));
	}

	[Fact]
	public void VectorSaver_gives_the_newest_of_its_last_180_positions_less_the_oldest () {
		VectorSaver saver = new GameObject("saver").AddComponent<VectorSaver>();
		// With 180 kept, the oldest left is 21 and the newest 200, giving 179 in X.
		for (int i = 1; i <= 200; i++) saver.SavePosition(new Vector3(i, 0, 0));
		Assert.Equal(new Vector3(200 - 21, 0, 0), saver.GetDirection());
		saver.InitVectorList();
		Assert.All(saver.GetVectorList(), v => Assert.Equal(Vector3.zero, v));
		Assert.Equal(Vector3.zero, saver.GetDirection());
		saver.SavePosition(new Vector3(5, 0, 0));
		saver.SavePosition(new Vector3(7, 1, 0));
		// (7, 1, 0) - (5, 0, 0) = (2, 1, 0), so the zeroed slots are not taken as the oldest
		// position.
		Assert.Equal(new Vector3(2, 1, 0), saver.GetDirection());
	}
}
