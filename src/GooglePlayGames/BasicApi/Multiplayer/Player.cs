/*
 * Multiplayer participant as a user profile built from a name, an ID and an avatar URL.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Player : PlayGamesUserProfile {

		internal Player(string displayName, string playerId, string avatarUrl)
			: base(displayName, playerId, avatarUrl) {

		}
	}
}
