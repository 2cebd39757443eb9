/*
 * Three request states in the HTTP namespace, explicitly numbered 0 through 2.
 */
namespace HTTP
{
	public enum RequestState
	{
		Waiting = 0,
		Reading = 1,
		Done = 2
	}
}
