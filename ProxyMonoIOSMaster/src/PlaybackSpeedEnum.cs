/*
 * Lists the three playback speeds: one, two and four times.
 */
namespace Proxy.Mono.IOS.Master
{
	public enum PlaybackSpeedEnum
	{
		PlaybackSpeed1X,
		PlaybackSpeed2X,
		PlaybackSpeed4X
	}
}
