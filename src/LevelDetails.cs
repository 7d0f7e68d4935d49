/// <summary>
/// One row of LevelDetails.csv, filled by LevelMap.
/// </summary>
public class LevelDetails
{
	public int DisplayedLevel;
	public string BaseLevel;
	public string PreviewLocation;
	public string Description;
	public string Difficulty;
	public bool IsMirrored;
	public bool RequiresDownload;
	public bool IsDark;
}
