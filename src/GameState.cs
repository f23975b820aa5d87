public enum GameState { GENERAL, GAME, EDIT, RIVER }
