/*
 * Immutable pair of paths, one to a video and one to its preview image, used by media-player
 * pages.
 */
namespace Elvera.Desktop.UI.Onboarding.MediaPlayer
{
	public struct MediaResource
	{
		public MediaResource(string pathToVideo, string pathToPreview)
		{
			PathToVideo = pathToVideo;
			PathToPreview = pathToPreview;
		}

		public string PathToVideo { get; }

		public string PathToPreview { get; }
	}
}
