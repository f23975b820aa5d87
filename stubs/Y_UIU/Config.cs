// Stands in for Y_UIU's Config: the game ID the receipt check sends.
namespace Y_UIU
{
    public static class Config
    {
        public const int GAME_ID = 0;
    }
}
