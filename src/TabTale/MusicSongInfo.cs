/*
 * Data holder for a picked song. Create sets the source flag and song id, which are read-only
 * outside the class. Title, artist and artwork URL stay settable and start null, and ToString
 * prints all five fields.
 */
using UnityEngine;

namespace TabTale
{
	public class MusicSongInfo
	{
		public bool IsSongFromAppleMusic { get; private set; }
		public string SongId { get; private set; }
		public string Title { get; set; }
		public string Artist { get; set; }
		public string ArtworkUrl { get; set; }

		public static MusicSongInfo Create(string songId, bool isAppleMusic)
		{
			return new MusicSongInfo()
			{
				IsSongFromAppleMusic = isAppleMusic, 
				SongId = songId
			};
		}

		public override string ToString ()
		{
			return string.Format ("[MusicSongInfo: IsSongFromAppleMusic={0}, SongId={1}, Title={2}, Artist={3}, ArtworkUrl={4}]", IsSongFromAppleMusic, SongId, Title, Artist, ArtworkUrl);
		}
	}
}
