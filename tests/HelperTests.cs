using RTCPNetImprovements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RTCPNetImprovements.Tests
{
    public class HelperTests
    {
        [Fact]
        public void SHA512GivesUpperCaseHexWithoutDashes()
        {
            Assert.Equal("DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F", RNetwork.CalculateSHA512FromBytes(System.Text.Encoding.ASCII.GetBytes("abc")));
            Assert.Equal("CF83E1357EEFB8BDF1542850D66D8007D620E4050B5715DC83F4A921D36CE9CE47D0D13C5D85F2B0FF8318D2877EEC2F63B931BD47417A81A538327AF927DA3E", RNetwork.CalculateSHA512FromBytes(new byte[0]));
        }
    }
}
