/*
 * Integer sound identifiers. LevelUp and Finish have no initializer, so both are 0; the remaining
 * ids run from 1 to 10.
 */
namespace Assets.Scripts.Common
{
    public static class Sounds
    {
        public static int LevelUp;

        public static int Finish;

        public static int Coins = 1;

        public static int GameOver =2;

        public static int Dead = 3;

        public static int Live = 4;

        public static int Click = 5;

        public static int Jump = 6;

        public static int Ready = 7;

        public static int Go = 8;

        public static int Slide = 9;

        public static int LeftRight = 10;
    }
}
