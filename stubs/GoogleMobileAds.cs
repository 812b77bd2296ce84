// Stand-in for the two ad SDK types that src/GoogleMobileAds names; no member of them is called.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdRequest
	{
	}
}
