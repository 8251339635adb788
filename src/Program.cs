namespace AnimatedSprite
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            using (var game = new Game1())
            {
                game.Run();
            }
        }
    }
}
