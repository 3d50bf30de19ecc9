/*
 * Two display modes of the info window: splash screen and About.
 */
namespace Zenranix.Modeler.WindowsGui {
	internal enum InfoWindowMode { SplashScreen, About }
}
