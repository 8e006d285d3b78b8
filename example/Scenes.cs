// The host's part: each scene the scripts name, built in code with just the objects its scripts use
// (Unity's scene files are not written, and the art is blank: a sprite is only a name on screen).
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.sceneBuilders["Title Screen"] = TitleScreen;
        Engine.sceneBuilders["Character Select Screen"] = CharacterSelectScreen;
        Engine.sceneBuilders["Intro Cutscene"] = IntroCutscene;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var made = new GameObject(name, parent);
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    static GameObject Sprite(string name, float x, float y, Transform parent = null)
    {
        var made = Make(name, x, y, parent);
        made.AddComponent<SpriteRenderer>();
        return made;
    }

    static T Box<T>(GameObject owner, float width, float height, bool trigger = false, float offsetY = 0) where T : Collider2D, new()
    {
        var box = owner.AddComponent<T>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
        return box;
    }

    // A block from left to right and from bottom to top.
    static GameObject Block(string name, float left, float right, float bottom, float top, string layer, string tag = "Untagged", bool trigger = false)
    {
        var block = Sprite(name, (left + right) / 2, (bottom + top) / 2);
        block.layer = LayerMask.NameToLayer(layer);
        block.tag = tag;
        Box<BoxCollider2D>(block, right - left, top - bottom, trigger);
        return block;
    }

    static void MainCamera(float x, float y)
    {
        var camera = Make("Main Camera", x, y);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void TitleScreen()
    {
        MainCamera(0, 0);
        Sprite("Title", 0, 0).AddComponent<TitleFunctions>();
    }

    static void CharacterSelectScreen()
    {
        MainCamera(0, 0);
        var select = Make("Character Select", 0, 0).AddComponent<SelectCharacter>();
        select.sonicSelection = Sprite("Sonic Highlight", -2, 0);
        select.tailsSelection = Sprite("Tails Highlight", 0, 0);
        select.knucklesSelection = Sprite("Knuckles Highlight", 2, 0);
        select.sonicSelection.SetActive(false);
        select.tailsSelection.SetActive(false);
        select.knucklesSelection.SetActive(false);
        Make("Character Manager", 0, 0).AddComponent<ManageCharacters>().startGameNextLevel = true;
    }

    static void IntroCutscene()
    {
        MainCamera(0, 0.5f);
        Block("Ground", -10, 10, -1, 0, "Ground", "Terrain");
        var manager = Make("Character Manager", 0, 0).AddComponent<ManageCharacters>();
        manager.sonic = Walker("Sonic");
        manager.tails = Walker("Tails");
        manager.knuckles = Walker("Knuckles");
        var ruby = Ruby(0, 0.3f);
        ruby.tag = "Ruby";
        Box<BoxCollider2D>(ruby, 0.3f, 0.6f);
        Make("Level Text", 0, 0).AddComponent<LevelText>();
    }

    // The picked character walks into Ruby; ManageCharacters shows the one picked.
    static GameObject Walker(string name)
    {
        var walker = Sprite(name, -3, 0.2f);
        walker.AddComponent<Rigidbody2D>();
        Box<CapsuleCollider2D>(walker, 0.3f, 0.4f);
        walker.AddComponent<Animator>();
        walker.AddComponent<CutsceneCharacter>().moveSpeed = 1.5f;
        walker.SetActive(false);
        return walker;
    }

    static GameObject Ruby(float x, float y)
    {
        var ruby = Sprite("Ruby", x, y);
        ruby.AddComponent<RubyFunctions>().warp = Sprite("Warp", 0, 0, ruby.transform);
        return ruby;
    }
}
