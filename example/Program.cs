using UnityEngine;

// Does the host's part: builds the scene, then plays the start, a click on Start, the ad break and
// closing the game.
MainManager Main = Scene.Build();
while (!Main.StartGamePop.activeSelf)
{
    Engine.Step(Engine.FixedDeltaTime);
}
Scene.Report("Started");
Main.PlayGameAfterClickStart();
Scene.Report("Start clicked");
Engine.Run(3.1f);
Scene.Report("Ad break over");
Main.CloseGame();
Scene.Report("Game closed");
