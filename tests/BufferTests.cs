/*
 * Drives a fixed-size ring of bytes and the index that wraps around it. Bytes are added from
 * streams, searched for, copied into a stream and removed, with head and tail wrapping past the
 * capacity.
 */
using System.IO;
using Advanced.Buffer;
using Xunit;

namespace ServiceTool.Tests
{
    public class BufferTests
    {
        [Fact]
        public void IndexWrapsToZeroPastItsMaximum()
        {
            CircularIndex index = new CircularIndex(4);
            index.Value = 3;
            index++;
            Assert.Equal(0, index.Value);
            // Setting the value wraps as incrementing does: 4 with a maximum of 4 reads back as 0,
            // so the valid values run 0 to 3.
            index.Value = 4;
            Assert.Equal(0, index.Value);
        }

        [Fact]
        public void BufferCopiesFindsAndRemovesAcrossTheWrap()
        {
            CircularBuffer buffer = new CircularBuffer(8);
            Assert.True(buffer.Add(new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6 })));
            Assert.True(buffer.Remove(5));
            // Six bytes fill positions 0 to 5, and removing five leaves only the 6 at position 5.
            // The next four bytes land at 6, 7, 0 and 1, so 0xFD sits at index 1 after wrapping.
            Assert.True(buffer.Add(new MemoryStream(new byte[] { 7, 8, 9, 0xFD })));

            int end = buffer.Find(0xFD);
            Assert.Equal(1, end);
            MemoryStream frame = new MemoryStream();
            Assert.True(buffer.Copy(ref frame, (ushort)end));
            // Copying runs from the oldest byte through the found index: 6, 7, 8, 9 and 0xFD.
            Assert.Equal(new byte[] { 6, 7, 8, 9, 0xFD }, frame.ToArray());

            Assert.True(buffer.Remove(5));
            // Removing all five bytes brings head back onto tail, which is how an empty ring
            // reads.
            Assert.Equal(buffer.Head.Value, buffer.Tail.Value);
        }

        [Fact]
        public void BufferRejectsWhatDoesNotFitAndKeepsItsHead()
        {
            CircularBuffer buffer = new CircularBuffer(8);
            Assert.True(buffer.Add(new MemoryStream(new byte[] { 1, 2, 3, 4, 5 })));
            // Five plus three makes eight, the full capacity, yet the add is expected to fail and
            // to leave head at 5 with none of the rejected bytes findable.
            Assert.False(buffer.Add(new MemoryStream(new byte[] { 6, 7, 8 })));
            Assert.Equal(5, buffer.Head.Value);
            Assert.Equal(-1, buffer.Find(7));
        }
    }
}
