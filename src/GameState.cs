// The touch panel calls the play state GENERAL, P_Object calls it GAME: one state, two names.
public enum GameState { GENERAL, GAME = GENERAL, EDIT, RIVER }
