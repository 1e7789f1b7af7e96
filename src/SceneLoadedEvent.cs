/// <summary>
/// Game event that carries whether the loaded scene is a gameplay level.
/// </summary>
public class SceneLoadedEvent : GameEvent {

    public SceneLoadedEvent(bool isGameplayLevel) {
        GameplayLevel = isGameplayLevel;
    }
    public bool GameplayLevel { get; private set; }


}
