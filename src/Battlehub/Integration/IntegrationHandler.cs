/*
 * Declares a delegate type for handlers that take a single IntegrationArgs argument.
 */
namespace Battlehub.Integration
{
	public delegate void IntegrationHandler(IntegrationArgs args);
}
