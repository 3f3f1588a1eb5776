// Stand-in for MiniJSON: the parts only name its type (a script binding reports it); UIToolkit reads its atlas with the runtime's JSON reader.
namespace MiniJSON
{
	public static class Json
	{
	}
}
