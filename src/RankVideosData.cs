using System.Collections.Generic;

/// <summary>
/// The rank list's other dancers, best first.
/// </summary>
public class RankVideosData
{
    public List<RecordVideoData> rankVideoData = new List<RecordVideoData>();
}
