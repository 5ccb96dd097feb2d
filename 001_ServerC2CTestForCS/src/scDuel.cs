/// <summary>
/// The three ways a duel can end for this player: win, lose or draw.
/// </summary>
public class scDuel {

	public enum GameResultState {
		Win,
		Lose,
		Draw,
	}
}
