// Stands in for the leaderboard server (https://leaderboard.example/sniper_shot_api/leaderboard):
// "set_user_rank" keeps each user's best score and answers with the user's rank (1 = best).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

class Leaderboard
{
	public const string PATH = "/sniper_shot_api/leaderboard";

	readonly Dictionary<string, int> best = new Dictionary<string, int>();

	public Answer Post(string body)
	{
		string action, userId;
		int score;
		try
		{
			JsonNode request = JsonNode.Parse(body);
			action = (string)request["action"];
			userId = (string)request["user"]["user_id"];
			score = (int)request["user"]["user_score"];
		}
		catch (System.Exception)
		{
			return new Answer(400, "{\"error\":\"bad request\"}");
		}
		if (action != "set_user_rank" || userId == null)
		{
			return new Answer(400, "{\"error\":\"bad request\"}");
		}

		lock (best)
		{
			int old;
			if (!best.TryGetValue(userId, out old) || score > old)
			{
				best[userId] = score;
			}
			int userBest = best[userId];
			int rank = 1 + best.Values.Count(s => s > userBest);
			return new Answer(200, JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "user_id", userId }, { "user_score", userBest }, { "rank", rank }
			}));
		}
	}
}
