/*
 * Loads a whole file into a memory buffer, then shows it as UTF-8 text one window of bytes at a
 * time. load must succeed before anything else works. next and prev move a shared byte offset by
 * the window size, and getPreview decodes the bytes that start at that offset.
 */
using System;
using System.IO;

namespace BigText
{
    class TextModel
    {
        public string inputFilename = "";
        public FileStream inputFs;
        public long inputFileSize;
        public MemoryStream ms;
        public bool isLoaded = false;
        /// <summary>
        /// Window size in bytes; position is the byte offset where the current window starts.
        /// </summary>
        private long segment = 100000;
        private long position = 0;

        public TextModel()
        {

        }

        public void load(string filename)
        {
            inputFilename = filename;
            try
            {
                using (inputFs = File.OpenRead(inputFilename))
                {
                    // The copy only happens when the DataModel check passes; otherwise the
                    // exception below leaves isLoaded false.
                    if (DataModel.bytesInMb(inputFs.Length) <= DataModel.getFreeMemory())
                    {
                        ms = new MemoryStream((Int32)inputFs.Length);
                        DataModel.CopyStream(inputFs, ms);
                    }
                    else
                    {
                        throw new System.Exception("No enough physical memory available");
                    }
                }
                isLoaded = true;
            }
            catch (System.Exception e)
            {
                isLoaded = false;
                // Rethrows with only the message, so callers get a plain Exception.
                throw new System.Exception(e.Message);
            }
        }

        public long Segment
        {
            set
            {
                this.segment = value;
                // Changing the window size restarts viewing from the beginning of the buffer.
                this.position = 0;
            }
            get
            {
                return this.segment;
            }
        }

        public long Position
        {
            set
            {
                this.position = value;
            }
            get
            {
                return this.position;
            }
        }

        public string getRawPreview(long start, long stop)
        {
            if (this.isLoaded)
            {
                long len = stop - start;
                if (start >= ms.Length)
                {
                    // A start past the end is pulled back to the last full window; for example,
                    // length 250000 and segment 100000 give 150000.
                    position = ms.Length - this.segment;
                    start = position;
                }


                if (start < 0)
                {
                    start = 0;
                    position = 0;
                }

                byte[] buf = new byte[len];
                ms.Position = start;
                // Near the end, read can be smaller than len, so only the bytes actually read are
                // decoded; a multi-byte character split at a window edge decodes as a replacement
                // character.
                int read = ms.Read(buf, 0, (Int32)len);

                return System.Text.Encoding.UTF8.GetString(buf, 0, read);
            }
            return "";
        }

        public string getPreview()
        {
            return this.getRawPreview(this.position, (this.position + this.segment));
        }

        public void next()
        {
            if (this.isLoaded)
            {
                // Stepping past the end clamps to the final full window, the same rule
                // getRawPreview uses.
                this.position += this.segment;
                if (this.position >= ms.Length)
                {
                    this.position = ms.Length - this.segment;
                }
            }
        }

        public void prev()
        {
            if (this.isLoaded)
            {
                this.position -= this.segment;
                // Stepping back from the first window stays at offset 0.
                if (this.position < 0)
                {
                    this.position = 0;
                }
            }
        }
    }
}
