/// <summary>
/// Game phase; shots are taken while Playing, and Over means GAME OVER.
/// </summary>
public enum GameStatus {
	Start,
	Playing,
	Over
}
