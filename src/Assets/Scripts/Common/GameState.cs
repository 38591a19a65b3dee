/*
 * Game phases: not started, running, paused, level end, game over, game end, and settings.
 */
namespace Assets.Scripts.Common
{
    public enum GameState
    {
        NotStart,
        Running,
        Pause,
        EndLevel,
        GameOver,
        EndGame,
        Settings
    }
}
