// Stand-in for the device's full-screen (immersive) mode: there is no device screen here.
public static class ImmersiveMode {
	public static void AddCurrentActivity () {
	}
}
