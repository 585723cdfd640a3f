/*
 * Builds the card-based level select and the older paged select, seeding local best scores in
 * PlayerPrefs and, where needed, a local score server. Tests then check unlock state, shields, top
 * scores, ranks and which scene a click loads. Cards are cloned from the prefab registered by
 * CardPrefab, one per AddToList call. Ranking texts come from the server given to Play.UseServer,
 * or read "Not available" without one. The older select shows four areas per page, paged by
 * arrows, page dots and mouse drags.
 */
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level cards with their top scores, and the older paged level select.
public class LevelSelectTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	// The "Level New New New" card prefab, as the project's asset holds it.
	static void CardPrefab()
	{
		// The card holds colour and black-and-white images under a background, a ranking panel
		// with its opening animation, three shields and the score texts.
		GameObject card = new GameObject("Level New New New");
		card.AddComponent<RectTransform>();
		LevelController level = card.AddComponent<LevelController>();
		GameObject background = Level.Make("Background", card.transform);
		level.image = Level.Make("Image", background.transform);
		level.image.AddComponent<Image>();
		level.imageBW = Level.Make("BW Image", background.transform);
		level.imageBW.AddComponent<Image>();
		GameObject ranking = Level.Make("Ranking Background", card.transform);
		ranking.AddComponent<RectTransform>();
		ranking.AddComponent<OpenDisplay>();
		level.shield1 = Level.Make("Shield 1", card.transform);
		level.shield2 = Level.Make("Shield 2", card.transform);
		level.shield3 = Level.Make("Shield 3", card.transform);
		level.highscore = Level.MakeText("High Score", card.transform);
		level.topScore = Level.MakeText("Top Score", ranking.transform);
		level.rank = Level.MakeText("Rank", ranking.transform);
		// The prefab is registered under the name the select manager instantiates.
		Engine.Prefab("Level New New New", card);
	}

	static NewLevelSelectManager Cards(int count)
	{
		CardPrefab();
		NewLevelSelectManager manager = null;
		Engine.Start("Level_Select", () =>
		{
			manager = Level.Add<NewLevelSelectManager>(Level.Make("Level Select"));
			GameObject content = Level.Make("Content", Level.Make("Viewport", manager.transform).transform);
			manager.scrollContent = content.AddComponent<RectTransform>();
			manager.LoadingDialog = Level.Hidden("Loading", null);
			manager.levels = new List<NewLevelSelectManager.Level>();
			manager.levelObjs = new List<GameObject>();
			manager.levelNames = new List<string>();
			// Each level gets a colour sprite and a black-and-white sprite named by its number, so
			// a card's image can be matched back to its level.
			for (int i = 1; i <= count; i++) manager.AddToList(new Sprite("colour " + i), new Sprite("bw " + i), "Level_" + i, -1);
		});
		Engine.Step();
		return manager;
	}

	static void PostScore(ScoreServer server, string did, string level, int score)
	{
		// Posts one score as three form fields straight to the server's endpoint, under a device
		// id other than the local player's.
		FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "did", did }, { "lvl", level }, { "sc", score.ToString() } });
		new HttpClient().PostAsync(server.Url + "metrics.php", form).Wait();
	}

	[Fact]
	public void CardsShowUnlockedLevelsTheirShieldsAndTopScores()
	{
		using (ScoreServer server = new ScoreServer())
		{
			Host.Fresh();
			Play.UseServer(server);
			// Another device holds 40000 on Level_1, while the local best there is 25000.
			PostScore(server, "99", "Level_1", 40000);
			PlayerPrefs.SetInt("Level_1", 25000);
			PlayerPrefs.SetInt("Level_2", 5000);
			NewLevelSelectManager manager = Cards(3);
			// Each card takes 299 units plus 50 units of padding overall, so 3 cards give 947.
			Assert.Equal(3 * 299 + 50, manager.scrollContent.sizeDelta.x);
			LevelController[] cards = manager.scrollContent.GetComponentsInChildren<LevelController>();
			// The second card sits one 299-unit step right of the first card's x of 180, which
			// gives 479.
			Assert.Equal(new Vector2(180 + 299, 0), cards[1].GetComponent<RectTransform>().anchoredPosition);
			Assert.Equal("colour 2", cards[1].image.GetComponent<Image>().sprite.name);
			// Level_1 and Level_2 have scores and are unlocked; Level_3 is locked and shows its
			// black-and-white image.
			Assert.True(cards[0].isEnabled && cards[0].image.activeSelf && !cards[0].imageBW.activeSelf);
			Assert.True(cards[1].isEnabled);
			Assert.True(!cards[2].isEnabled && cards[2].imageBW.activeSelf && !cards[2].image.activeSelf);
			Assert.Equal("25000", cards[0].highscore.text);
			Assert.Equal("5000", cards[1].highscore.text);
			// 25000 earns two shields but not the third; 5000 earns none.
			Assert.True(cards[0].shield2.activeSelf && !cards[0].shield3.activeSelf);
			Assert.False(cards[1].shield1.activeSelf);
			// With the other device's 40000 ahead, Level_1's top score is 40000 and the local rank
			// is 2. On Level_2 the local 5000 is the only score, so it ranks 1. Level_3 has no
			// score and reads Not Ranked.
			Assert.Equal("40000", cards[0].topScore.text);
			Assert.Equal("2", cards[0].rank.text);
			Assert.Equal("5000", cards[1].topScore.text);
			Assert.Equal("1", cards[1].rank.text);
			Assert.Equal("Not Ranked", cards[2].rank.text);
			Play.Seconds(1.5f);
			OpenDisplay ranking = cards[2].transform.Find("Ranking Background").GetComponent<OpenDisplay>();
			// After 1.5 s the ranking panel has slid to its final position.
			Assert.Equal(ranking.finalPosition, ranking.GetComponent<RectTransform>().anchoredPosition);

			// Clicking a locked card loads nothing. Clicking an unlocked card shows the loading
			// dialog first and loads the level on the next step.
			cards[2].ClickButton();
			Engine.Step();
			Assert.Equal("Level_Select", Application.loadedLevelName);
			cards[1].ClickButton();
			Assert.True(manager.LoadingDialog.activeSelf);
			Engine.Step();
			Assert.Equal("Level_2", Application.loadedLevelName);
		}
	}

	[Fact]
	public void CardsSayNotAvailableWithoutTheServer()
	{
		Host.Fresh();
		NewLevelSelectManager manager = Cards(2);
		LevelController card = manager.levelObjs[1].GetComponent<LevelController>();
		Assert.Equal("Not available", card.topScore.text);
		Assert.Equal("Not available", card.rank.text);
		Assert.False(manager.isRetrieved);
	}

	/// <summary>
	/// Shields start disabled, so the assertions see only the ones the scripts enable.
	/// </summary>
	static GUITexture Shield(string name, Transform parent)
	{
		GUITexture shield = Level.Add<GUITexture>(Level.Make(name, parent));
		shield.enabled = false;
		return shield;
	}

	// The older select: eight areas on two pages, arrows and page indicators.
	static levelSelectManager OldSelect()
	{
		levelSelectManager manager = null;
		Engine.Start("Level_Select", () =>
		{
			manager = Level.Add<levelSelectManager>(Level.Make("Old Select"));
			manager.swipe = Level.Clip("swipe");
			manager.areas = new GameObject[8];
			manager.levels = new string[8];
			for (int i = 0; i < 8; i++)
			{
				GameObject area = Level.Make("Area " + i, manager.transform);
				SelectLevelManager select = area.AddComponent<SelectLevelManager>();
				select.levelToLoad = manager.levels[i] = "Level_" + (i + 1);
				select.LevelImageColor = Level.Make("Colour", area.transform);
				select.LevelImageColor.AddComponent<GUITexture>();
				select.LevelImageBW = Level.Make("BW", area.transform);
				// Buttons sit at screen x 0.1, 0.3, 0.5 and 0.7 by their place within a page, so
				// both pages put their buttons at the same spots.
				select.ButtonArea = Level.Button<SelectLevel>("Button " + i, area.transform, 0.1f + 0.2f * (i % 4), 0.5f).gameObject;
				select.ButtonArea.GetComponent<SelectLevel>().manager = select;
				EnableShields shields = area.AddComponent<EnableShields>();
				shields.smallShieldA = Shield("A", area.transform);
				shields.smallShieldB = Shield("B", area.transform);
				shields.smallShieldC = Shield("C", area.transform);
				shields.highScoreObject = Level.Add<GUIText>(Level.Make("High", area.transform));
				shields.tophighScoreObject = Level.Add<GUIText>(Level.Make("Top", area.transform));
				shields.rankObject = Level.Add<GUIText>(Level.Make("Rank", area.transform));
				Level.Make("Ranking", area.transform).AddComponent<RankingDropDown>();
				manager.areas[i] = area;
			}
			manager.indicators = new GameObject[2];
			for (int p = 0; p < 2; p++)
			{
				// The page dots sit at x 0.45 and 0.55, near the bottom of the screen.
				LevelSelectIndicators dot = Level.Button<LevelSelectIndicators>("Page " + p, null, 0.45f + 0.1f * p, 0.1f);
				dot.manager = manager;
				dot.page = p;
				dot.onTex = new Texture2D("on");
				dot.offTex = new Texture2D("off");
				manager.indicators[p] = dot.gameObject;
			}
			LevelSelectScrollButtons left = Level.Button<LevelSelectScrollButtons>("Left", null, 0.05f, 0.5f);
			LevelSelectScrollButtons right = Level.Button<LevelSelectScrollButtons>("Right", null, 0.95f, 0.5f);
			left.manager = right.manager = manager;
			// Direction -1 pages left and 1 pages right.
			left.direction = -1;
			right.direction = 1;
			manager.leftArrow = left.gameObject;
			manager.rightArrow = right.gameObject;
		});
		Engine.Step();
		return manager;
	}

	[Fact]
	public void OlderSelectOpensAtTheLastPlayedPageAndPages()
	{
		using (ScoreServer server = new ScoreServer())
		{
			Host.Fresh();
			Play.UseServer(server);
			PlayerPrefs.SetInt("Level_1", 30000);
			PlayerPrefs.SetInt("Level_6", 12000);
			// LastPlayed 6 opens the select on page 1, which holds areas 4 to 7.
			PlayerPrefs.SetInt("LastPlayed", 6);
			levelSelectManager manager = OldSelect();
			Assert.Equal(1, manager.currentPage);
			Assert.True(manager.leftArrow.activeSelf && !manager.rightArrow.activeSelf);
			// Page 1 is the last page, so the right arrow is hidden and clicking it leaves the
			// page unchanged.
			Play.Click(manager.rightArrow);
			Assert.Equal(1, manager.currentPage);
			Assert.Equal("on", manager.indicators[1].guiTexture.texture.name);
			// While page 1 is showing, the first area sits one unit to the left.
			Assert.Equal(new Vector3(-1, 0, 0), manager.areas[0].transform.localPosition);
			EnableShields first = manager.areas[0].GetComponent<EnableShields>();
			// 30000 earns the third shield. As the only score on the server, it is also the top
			// score and ranks 1.
			Assert.True(first.smallShieldC.enabled);
			Assert.Equal("30000", first.highScoreObject.text);
			Assert.Equal("30000", first.tophighScoreObject.text);
			Assert.Equal("1", first.rankObject.text);
			Assert.Equal("Not Ranked", manager.areas[1].GetComponent<EnableShields>().rankObject.text);
			SelectLevelManager sixth = manager.areas[5].GetComponent<SelectLevelManager>();
			// Level_6 has a score, so its area is enabled and loaded; Level_7 is locked and shows
			// its black-and-white image.
			Assert.True(sixth.isEnabled && sixth.isLoaded);
			Assert.False(manager.areas[6].GetComponent<SelectLevelManager>().isEnabled);
			Assert.True(manager.areas[6].transform.Find("BW").gameObject.activeSelf);
			Play.Seconds(1.1f);
			// This is the exact spot the ranking drop-down reaches after 1.1 s.
			Assert.Equal(new Vector3(-0.9250757f, 2.889506f, 14), manager.areas[0].transform.Find("Ranking").localPosition);

			// Paging left plays the swipe sound, turns page 1's dot off and slides the areas back
			// to x 0 within 2 s; clicking page 1's dot then pages forward again.
			Play.Click(manager.leftArrow);
			Assert.Equal(0, manager.currentPage);
			Assert.Contains("swipe", Engine.played);
			Assert.Equal("off", manager.indicators[1].guiTexture.texture.name);
			Play.Seconds(2);
			Assert.Equal(0, manager.areas[0].transform.localPosition.x, 1);
			Play.Click(manager.indicators[1]);
			Assert.Equal(1, manager.currentPage);

			// Dragging 780 pixels leftward from x 900 keeps the select on page 1, since it is
			// already on the last page. Dragging the same distance rightward from x 100 goes back
			// to page 0.
			Engine.MouseHeld(true);
			for (int i = 0; i < 40; i++)
			{
				Play.MouseAtScreen(900 - i * 20, 300);
				Engine.Step();
			}
			Engine.MouseHeld(false);
			Engine.Step();
			Assert.Equal(1, manager.currentPage);
			Engine.MouseHeld(true);
			for (int i = 0; i < 40; i++)
			{
				Play.MouseAtScreen(100 + i * 20, 300);
				Engine.Step();
			}
			Engine.MouseHeld(false);
			Engine.Step();
			Assert.Equal(0, manager.currentPage);
		}
	}

	[Fact]
	public void OlderSelectStartsOnlyAnEnabledLevelAtRest()
	{
		Host.Fresh();
		levelSelectManager manager = OldSelect();
		// Waiting 2 s lets the areas come to rest before the clicks.
		Play.Seconds(2);
		// With no saved scores only Level_1 is enabled, so Button 1 loads nothing and Button 0
		// loads Level_1. Without a server, the rank reads Not available.
		Play.Click(Find("Button 1"));
		Assert.Equal("Level_Select", Application.loadedLevelName);
		Assert.Equal("Not available", manager.areas[0].GetComponent<EnableShields>().rankObject.text);
		Play.Click(Find("Button 0"));
		Assert.Equal("Level_1", Application.loadedLevelName);

		Host.Fresh();
		AreaFailed failed = Level.Add<AreaFailed>(Level.Make("Failed"));
		failed.smallShieldA = Shield("A", null);
		failed.smallShieldB = Shield("B", null);
		failed.smallShieldC = Shield("C", null);
		// HighScoreShields(2) is expected to enable shield B but not shield C.
		failed.HighScoreShields(2);
		Assert.True(failed.smallShieldB.enabled && !failed.smallShieldC.enabled);
	}
}
