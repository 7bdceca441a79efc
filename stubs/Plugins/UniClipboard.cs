// Stand-in of the UniClipboard plug-in: the device clipboard is kept in memory.
public static class UniClipboard
{
	public static string value { get; set; }
}
