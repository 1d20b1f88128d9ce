/*
 * Tests TextModel by loading temporary files and checking previews and positions after paging, and
 * drives Program.Main through redirected console streams. The text is ASCII, so File.WriteAllText
 * writes one byte per char and Substring offsets match byte positions.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace BigText
{
    /// <summary>
    /// Opening a file, the paging rules and the console start, through TextModel as the program
    /// uses it.
    /// </summary>
    public class TextModelTests
    {
        // 250 bytes whose pages all differ.
        static readonly string text = new string(Enumerable.Range(0, 250).Select(i => (char)(33 + i % 90)).ToArray());

        static TextModel open(string content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            TextModel model = new TextModel();
            model.load(path);
            // The file is deleted before the model is used, so every test checks content that was
            // kept after load rather than read again from disk.
            File.Delete(path);
            return model;
        }

        [Fact]
        public void loadFailsWithAMessageAndLeavesNothingLoaded()
        {
            TextModel model = open(text);
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            System.Exception e = Assert.Throws<System.Exception>(() => model.load(missing));
            Assert.Contains(missing, e.Message);
            // The earlier successful load must not leave the model loaded after a failed one.
            Assert.False(model.isLoaded);

            string huge = Path.GetTempFileName();
            using (FileStream fs = File.OpenWrite(huge))
            {
                // The length is set to 1 TiB (1L << 40 bytes) without writing any data, and
                // loading it is expected to fail for lack of memory.
                fs.SetLength(1L << 40);
            }
            e = Assert.Throws<System.Exception>(() => model.load(huge));
            File.Delete(huge);
            Assert.Equal("No enough physical memory available", e.Message);
            Assert.False(model.isLoaded);
        }

        [Fact]
        public void pagingStaysInsideTheFile()
        {
            TextModel model = open(text);
            model.Segment = 100;
            model.next();
            Assert.Equal(text.Substring(100, 100), model.getPreview());
            model.next();
            Assert.Equal(text.Substring(200), model.getPreview());
            model.next();
            // A third step leaves Position at 150, which is 250 minus the segment of 100, so a
            // full last page stays in view.
            Assert.Equal(150, model.Position);
            model.prev();
            model.prev();
            Assert.Equal(0, model.Position);
            model.Position = 100000000000;
            Assert.Equal(text.Substring(150), model.getPreview());
            model.Position = -500;
            Assert.Equal(text.Substring(0, 100), model.getPreview());
            model.Position = 120;
            model.Segment = 50;
            // Changing the segment is expected to move the position from 120 back to 0.
            Assert.Equal(text.Substring(0, 50), model.getPreview());

            model = open(text.Substring(0, 200));
            model.Segment = 100;
            model.next();
            model.next();
            Assert.Equal(100, model.Position);
            Assert.Equal(text.Substring(100, 100), model.getPreview());
            model.Position = 200;
            Assert.Equal(text.Substring(100, 100), model.getPreview());
        }

        [Fact]
        public void startPrintsThePagesThatTheCommandsAskFor()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "abcdefghij");
            StringWriter output = new StringWriter();
            StringWriter error = new StringWriter();
            Console.SetIn(new StringReader("s 4\nn\ns x\ng 2\np\nq\nn\n"));
            Console.SetOut(output);
            Console.SetError(error);
            Assert.Equal(0, Program.Main(new[] { path }));
            File.Delete(path);
            // The first page shows all ten bytes. s 4 gives abcd and n gives efgh. s x only writes
            // usage to error, g 2 gives cdef, and p clamps back to abcd. q stops the loop before
            // the last n is read.
            Assert.Equal("abcdefghij\nabcd\nefgh\ncdef\nabcd\n", output.ToString());
            Assert.StartsWith("usage", error.ToString());
        }
    }
}
