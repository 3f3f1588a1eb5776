/*
 * Defines four values, one for each HTTP request method: GET, POST, PUT, DELETE.
 */
namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST,
		PUT,
		DELETE
	}
}
