/*
 * Checks two static domain rules: how loops are named from product code and loop number, and which
 * points count as hidden inputs.
 */
using Advanced.FileProcessing.NCF;
using Xunit;
using DomainNode = Advanced.Domain.Node;
using DomainPoint = Advanced.Domain.Point;

namespace ServiceTool.Tests
{
    public class DomainRulesTests
    {
        [Theory]
        [InlineData(0, 0, "Panel")]
        [InlineData(0, 252, "User Interface")]
        [InlineData(0, 253, "Expansion")]
        [InlineData(0, 255, "Peripheral Bus")]
        [InlineData(4, 255, "IO Interface")]
        [InlineData(0, 3, "Loop 3")]
        public void LoopsAreNamedFromTheDomainResources(byte productCode, int loop, string name)
        {
            // With product code 0, loops 252, 253 and 255 have their own names, and loop 255 is
            // named differently under product code 4. Any other loop, such as 3, reads as "Loop
            // 3".
            Assert.Equal(name, DomainNode.GetLoopName(productCode, loop));
        }

        [Theory]
        [InlineData(1, 1, 1, 0, 12, 0, false)]
        [InlineData(0, 1, 1, 0, 12, 0, true)]
        [InlineData(1, 0, 1, 0, 12, 0, true)]
        [InlineData(0, 2, 1, 0, 27, 100, true)]
        [InlineData(1, 255, 82, 0, 15, 0, true)]
        [InlineData(1, 0, 15, 5, 0, 0, true)]
        [InlineData(1, 0, 15, 4, 0, 0, false)]
        [InlineData(1, 0, 14, 1, 0, 0, true)]
        public void HiddenInputsFollowProtocolLoopAndAddress(byte protocol, byte loop, byte address, byte subAddress, byte measurement, byte device, bool hidden)
        {
            FilePoint point = new FilePoint { Loop = loop, Address = address, SubAddress = subAddress, Measurement = measurement, Device = device };
            // Protocol 1, loop 1, address 1 is visible, but the same point under protocol 0 or on
            // loop 0 is hidden. On loop 0, address 15 is hidden at sub-address 5 but not at 4.
            Assert.Equal(hidden, DomainPoint.IsHiddenInput(protocol, point));
        }
    }
}
