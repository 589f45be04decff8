using System;
using JallaRel.Example;
using JallaRel.Oracle;
using Xunit;

namespace JallaRel.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ServerListsComeFromEachHomesTnsnames()
        {
            ConnectionDesignJob.RegisterHome("TestHomeA", "ORCL", "TEST");
            ConnectionDesignJob.RegisterHome("TestHomeB", "SALES");
            try
            {
                Assert.Equal(new[] { "TestHomeA", "TestHomeB" }, Array.ConvertAll(OracleConnection.Homes, h => h.Name));
                Assert.Equal(new[] { "SALES" }, OracleConnection.GetServerList("TestHomeB"));
                Assert.Equal(new[] { "ORCL", "TEST" }, OracleConnection.GetServerList(""));
                Assert.Empty(OracleConnection.GetServerList("NoSuchHome"));
            }
            finally
            {
                ConnectionDesignJob.UnregisterHome("TestHomeA");
                ConnectionDesignJob.UnregisterHome("TestHomeB");
            }
        }
    }
}
