namespace RenriLin.Reflection
{
	/// <summary>
	/// Reflection helpers for the JSON serializer and the delegates it builds to construct objects
	/// and get or set their members.
	/// </summary>
	public class ReflectionUtils
	{
		public delegate object ConstructorDelegate( params object[] args );

		public delegate object GetDelegate( object source );

		public delegate void SetDelegate( object source, object value );
	}
}
