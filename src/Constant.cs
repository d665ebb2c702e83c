public static class Constant
{
	// True while a store request is waiting for its answer; AndroidPurchase sets and clears it.
	public static bool STORE_FLAG;
}
