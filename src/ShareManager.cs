/// <summary>
/// What a share would post: the score to share and the edition it comes from.
/// </summary>
public class ShareManager
{
	public static bool ISFullGame = false;
	public static int NumToShare = 0;
}
