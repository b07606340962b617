/*
 * Screen anchor a ScreenAdapter places its object against.
 */
public enum Adapter_Layout
{
	Center,
}
