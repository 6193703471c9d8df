using System;
using System.Collections.Generic;
namespace SharpNitroLib.NARC
{
    #region -- NitroFile --
    /// <summary>
    /// Represents a file in Nintendo format.
    /// </summary>
    public class NitroFile
    {

        /// <summary>
        /// _fileType is not used; FileType reads and writes the header instead.
        /// </summary>
        private uint _fileType;
        private readonly List<NitroFileFrame> _frames = new List<NitroFileFrame>();
        private readonly NitroFileHeader _header = new NitroFileHeader();

        /// <summary>
        /// Returns the frames in this NitroFile as an array.
        /// </summary>
        public NitroFileFrame[] Frames
        {
            // A copy is returned, so changing the array does not add or remove frames.
            get { return _frames.ToArray(); }
        }

        /// <summary>
        /// Gets or sets the file type of this NitroFile.
        /// </summary>
        public uint FileType
        {
            get { return _header.FileType; }
            set { _header.FileType = value; }
        }

        private void OnFrameSizeChanged(NitroFileFrame nitroFileFrame, uint newSize)
        {
            // The new size argument is ignored; the whole file size is recomputed from all frames.
            CalculateFileSize();
        }

        /// <summary>
        /// Adds the given NitroFileFrame to this NitroFile.
        /// </summary>
        /// <param name="frame">The frame to add to this NitroFile.</param>
        public void AddFrame(NitroFileFrame frame)
        {
            if (frame == null)
            {
                return;
            }
            // Skipping a frame already added prevents subscribing OnFrameSizeChanged twice for one
            // frame.
            if (_frames.Contains(frame))
            {
                return;
            }
            _frames.Add(frame);
            // Subscribed so that later FrameData changes keep FileSize current.
            frame.FrameSizeChanged += OnFrameSizeChanged;
            CalculateFileSize();
        }

        /// <summary>
        /// Removes the given frame from this NitroFile.
        /// </summary>
        public void RemoveFrame(NitroFileFrame frame)
        {
            if (frame == null)
            {
                return;
            }
            if (!_frames.Contains(frame))
            {
                return;
            }
            // Unsubscribed before removal so a detached frame no longer updates this file's size.
            frame.FrameSizeChanged -= OnFrameSizeChanged;
            _frames.Remove(frame);
            CalculateFileSize();
        }

        /// <summary>
        /// Removes a NitroFileFrame at the given index from this file
        /// </summary>
        /// <param name="index">The index of the NitroFileFrame to remove.</param>
        public void RemoveFrameAt(int index)
        {
            if (0 > index || _frames.Count <= index)
            {
                throw new InvalidOperationException("Invalid index for NitroFileFrame.");
            }
            // Unsubscribed before removal, as in RemoveFrame.
            _frames[index].FrameSizeChanged -= OnFrameSizeChanged;
            _frames.RemoveAt(index);
            CalculateFileSize();
        }


        private void CalculateFileSize()
        {
            uint size = 0;
            // FileSize is the header size plus every frame's size, including each frame's 8-byte
            // header.
            size += _header.HeaderSize;
            for (int i = 0; i < Frames.Length; i++)
            {
                size += _frames[i].FrameSize;
            }
            _header.FileSize = size;
        }

        /// <summary>
        /// Returns the calculated file size of this NitroFile.
        /// </summary>
        public uint FileSize { get { return _header.FileSize; } }
    }
    #endregion
}
