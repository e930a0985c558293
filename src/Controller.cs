/*
 * On Awake, binds scene references, initialises the battle controller and starts a game loop
 * coroutine that only logs and calls an empty StartNewOrLoad.
 */
using UnityEngine;
using Unity.Components.Scene;
using System.Collections;
using App.Data;
using System.Collections.Generic;
using Unity.Components.Logs;

public class Controller:ActiveComponent
{
    [SceneBind]
    Logic _logic;

    [SceneBind(true)]
    BattleController _battle;

    void Awake()
    {
        Init();
        Run();
    }

    protected override void OnInit()
    {
        SceneBindContainer.BindObjects(this);
        _battle.Init();
    }

    public static void Tweet(string url)
    {
        // EscapeURL encodes spaces as '+', so they are swapped for %20 before the share URL is
        // opened.
        var tweetUri = "http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(url).Replace("+", "%20");
        Application.OpenURL(tweetUri);
    }

    public void Run()
    {
        StartCoroutine(GameLoop());
    }

    void StartNewOrLoad()
    {
    }

    IEnumerator GameLoop()
    {
        Log.Debug("running game loop");
        
        StartNewOrLoad();
        yield break;
    }
}
