/*
 * Scene names that GameManager loads and also reports as analytics screen names; the fields are
 * static but not readonly.
 */
namespace Assets.Scripts.Common
{
    public static class Screens
    {
        public static string Start = "Start";
        public static string Pause = "Pause";
        public static string EndGame = "EndGame";
        public static string GameOver = "GameOver";
        public static string Settings = "Settings";
        public static string SelectLevel = "SelectLevel";
        public static string NextLevel = "NextLevel";
    }
}
