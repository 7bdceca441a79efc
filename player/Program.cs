// The engine player's part: it makes the first scene's root object, runs frames and prints the log.
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
