/*
 * Checks that ServerManager.CreateServer chooses the server profile from each fixture server's
 * version and returns null where no server answers, and that a FreeBusyAccount pointed there
 * reports the connect error.
 */
using System;
using Xunit;

namespace WelveVex.Tests
{
	[Collection("Server")]
	public class ServerManagerTests
	{
		[Fact]
		public void CreateServerPicksTheProfileByTheServersVersion()
		{
			Assert.IsType<ServerVersion2>(ServerManager.CreateServer(new Uri(ServerFixture.NewUrl)));
			Assert.IsType<ServerVersion1>(ServerManager.CreateServer(new Uri(ServerFixture.OldUrl)));
			Assert.Null(ServerManager.CreateServer(new Uri("http://127.0.0.1:5199/")));
			FreeBusyAccount unreachable = new FreeBusyAccount();
			unreachable.ServerAddress = new Uri("http://127.0.0.1:5199/");
			Assert.Equal("Could not connect - ZallaLio 3.1 or greater required", unreachable.ErrorMessage);
		}
	}
}
