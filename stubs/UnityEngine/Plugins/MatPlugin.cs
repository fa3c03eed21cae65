// Stands in for the MAT (Mobile App Tracking) ad-measurement plug-in: nothing is measured or sent.
public class MatPlugin
{
	public static void matInitializeWithTuneAdvertiserId(string advertiserId, string conversionKey)
	{
	}

	public static void matMeasureSession()
	{
	}

	public static void matMeasureEventName(string eventName)
	{
	}

	public static void matMeasureEventPurchase(int price)
	{
	}
}
