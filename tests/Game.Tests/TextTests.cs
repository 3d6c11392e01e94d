/*
 * Four Unity scene tests check that alert and tag text is built from glyphs or Text objects, and
 * that it is laid out, coloured, faded and destroyed over time. Each test builds its objects with
 * the inherited Make and Add helpers. It then moves time forward with Frames, Seconds and Press
 * before asserting on transforms, colours and sprite names. The tests share no state; each one
 * starts from its own fresh objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextTests : SceneTest
{
    /// <summary>
    /// Reads the anchored x of every GlyphInfo under the component, in hierarchy order, so the
    /// expected arrays must be listed left to right.
    /// </summary>
    static float[] Xs(Component tag) => tag.GetComponentsInChildren<GlyphInfo>().Select(g => g.GetComponent<RectTransform>().anchoredPosition.x).ToArray();

    [Fact]
    public void U1_EventTagsAreSpelledCentredFadeAndGoAndMAddsARivetedTag()
    {
        UIArrange ui = Scenes.PlayerUI(null);
        ui.playerNamesList = new List<string> { "Bo" };
        Frames(1);
        ui.CreateAlert("AB C");
        EventArrange first = ui.GetComponentInChildren<EventArrange>();
        // The values are symmetric about zero, so the row is centred; adjacent letters sit 40
        // apart, and the gap across the space is 90.
        Assert.Equal(new[] { -65f, -25f, 65f }, Xs(first));
        Assert.Equal(0, first.GetComponent<RectTransform>().anchoredPosition.x);
        Near(0.2211f, first.transform.localScale.x);
        Seconds(3);
        Near(0.5f, first.GetComponentInChildren<GlyphInfo>().GetComponent<Image>().color.a, 0.05f);

        Press(KeyCode.M);
        // The drop of 22.11 is 100 times the tag's 0.2211 scale.
        Near(-22.11f, first.GetComponent<RectTransform>().anchoredPosition.y);
        EventArrange riveted = ui.GetComponentsInChildren<EventArrange>().Last();
        Image[] glyphs = riveted.GetComponentsInChildren<Image>().Where(i => i.gameObject != riveted.gameObject).ToArray();
        Assert.Equal("RIVETEDBo", string.Concat(glyphs.Select(g => g.sprite.name)));
        // Glyph colours are checked only at the two ends: blue on the first R and red on the last
        // letter of the name.
        Assert.Equal(new Color(0, 0, 1), glyphs[0].color);
        Assert.Equal(new Color(1, 0, 0), glyphs.Last().color);
        Seconds(1);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the first
        // tag was removed.
        Assert.True(first == null);
    }

    [Fact]
    public void U2_TextAlertsColourNamesSlideEarlierOnesDownAndFade()
    {
        UIArrange arrange = Scenes.PlayerUI(null);
        Canvas canvas = Add<Canvas>(Make("Canvas", default, arrange.transform));
        UIAlert alerts = Add<UIAlert>(Make("Alerts"));
        alerts.playerUI = canvas;
        // Builds a prefab for plain or large alert text; only the large one gets a LargeText
        // component.
        GameObject Exemplar(bool large)
        {
            GameObject text = Make(large ? "Large Text" : "Text");
            Add<Text>(text);
            Add<TextFade>(text);
            if (large) Add<LargeText>(text);
            return Engine.Prefab(text);
        }
        alerts.textExemplar = Exemplar(false);
        alerts.largeTextExemplar = Exemplar(true);
        Frames(1);
        // Re-queried on each call because every key press adds new Text children.
        Text[] Shown() => canvas.GetComponentsInChildren<Text>();

        Press(KeyCode.J);
        Assert.Equal(new[] { "Riveted ", "player 3" }, Shown().Select(t => t.text));
        Assert.Equal(Color.blue, Shown()[1].color);
        Press(KeyCode.L);
        Assert.Equal(new[] { " has taken the flag", "player 1" }, Shown().Skip(2).Select(t => t.text));
        Press(KeyCode.K);
        Text[] shown = Shown();
        Assert.Equal(new[] { "player 2", " tagged ", "player 1" }, shown.Skip(4).Select(t => t.text));
        // The two names get different colours, while the connecting word stays white.
        Assert.Equal(new[] { Color.red, Color.white, Color.blue }, shown.Skip(4).Select(t => t.color));
        Seconds(1);
        Near(0, shown[0].transform.position.y);
        // After one second, the first alert's pieces sit at y 0 and the third piece at about -15,
        // so the earlier lines have shifted relative to each other.
        Near(-15, shown[2].transform.position.y, 0.1f);

        Seconds(1.9f);
        Near(0.5f, shown[0].color.a, 0.05f);
        Seconds(1.2f);
        // About 4.1 seconds after the first press, the four pieces from J and L are gone; the K
        // alert's pieces are not checked.
        Assert.True(shown.Take(4).All(t => t == null));
    }

    [Fact]
    public void U3_GlyphTextIsLaidOutByRadiusCentredHiddenAndNormalized()
    {
        Text input = Scenes.Text("Title Source");
        input.text = "Hi yo";
        FontTranslate title = Add<FontTranslate>(Make("Title"));
        title.input = input.gameObject;
        title.dictionary = Scenes.UiGlyphs().Select(e => new FontTranslate.DictionaryEntry { key = e.key, entry = e.entry }).ToList();
        IndicatorGlyphCreation tag = Add<IndicatorGlyphCreation>(Make("Nametag", new Vector3(0, 2, 0), Make("Player").transform));
        tag.dictionary = Scenes.Glyphs();
        tag.hidden = true;
        tag.gameObject.layer = 7;
        tag.defaultMat = new Material();
        Frames(1);
        Assert.Equal(new[] { 20f, 60f, 150f, 190f }, Xs(title));

        tag.CreateDictionary();
        tag.SetNametag("ab c");
        GlyphInfo[] glyphs = tag.GetComponentsInChildren<GlyphInfo>();
        // The gaps are 1 between letters and 1.5 across the space, in the glyphs' local units.
        Assert.Equal(new[] { 0.5f, 1.5f, 3f }, glyphs.Select(g => g.transform.localPosition.x));
        Assert.All(glyphs, g => Assert.Equal(7, g.gameObject.layer));
        Assert.All(glyphs, g => Near(new Vector3(2, 2, 2), g.transform.localScale));
        Near(new Vector3(-7, 2, 0), tag.transform.localPosition);
        tag.NormalizeNametag();
        Assert.All(glyphs, g => Assert.Same(tag.defaultMat, g.GetComponent<SpriteRenderer>().material));
    }

    [Fact]
    public void U4_PanelAnchorsFollowTheTopOffset()
    {
        TestPanelStretch panel = Add<TestPanelStretch>(Make("Panel"));
        Add<RectTransform>(panel.gameObject).offsetMax = new Vector2(5, 5);
        panel.topOffset = 0.8f;
        Frames(1);
        RectTransform rect = panel.GetComponent<RectTransform>();
        // The top anchor takes topOffset, and both sides are inset by 0.05.
        Near(new Vector3(0.95f, 0.8f, 0), rect.anchorMax);
        // The bottom anchor sits 0.1 below the top anchor.
        Near(new Vector3(0.05f, 0.7f, 0), rect.anchorMin);
        Near(Vector3.zero, rect.offsetMax);
        Near(Vector3.zero, rect.offsetMin);
    }
}
