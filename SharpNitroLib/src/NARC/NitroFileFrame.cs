using System;

namespace SharpNitroLib.NARC
{
    /// <summary>
    /// Represents a data frame within a NitroFile container.
    /// </summary>
    public class NitroFileFrame
    {

        private byte[] _frameData;
        private uint _dataSize;

        /// <summary>
        /// Returns, in bytes, the 'magic' signature of a FileFrame within a NitroFile.
        /// </summary>
        public uint Magic { get; set; }
        
        /// <summary>
        /// Returns the size of the raw data for this NitroFileFrame.
        /// </summary>
        public uint DataSize {
            get {
                return _dataSize;
            }
        }

        /// <summary>
        /// Returns the total size of this NitroFileFrame.
        /// </summary>
        public uint FrameSize
        {
            get
            {
                // The 8 bytes are the magic and size words that precede the data in the file.
                return DataSize + 8;
            }
        }

        /// <summary>
        /// Raw uint8 array data within the frame.
        /// </summary>
        public byte[] FrameData
        {
            get { return _frameData; }
            set { _frameData = value; CalculateDataSize(); }
        }

        /// <summary>
        /// Initializes a new instance of NitroFileFrame.
        /// </summary>
        public NitroFileFrame()
        {
            CalculateDataSize();
        }

        private void CalculateDataSize()
        {
            // FrameSize is read before _dataSize changes so the event fires only on a real size
            // change.
            var oldSize = FrameSize;

            if (FrameData == null) {
                // A null array counts as zero bytes, so a new frame reports FrameSize 8.
                _dataSize = 0;
            } else {
                _dataSize = (uint)FrameData.Length;
            }

            if (oldSize != FrameSize)
            {
                InvokeFrameSizeChanged();
            }
        }

        #region -- Events --

        /// <summary>
        /// Occurs when the size of the FileFrame has been changed, that is,
        /// when the FrameData property was changed.
        /// </summary>
        public event Action<NitroFileFrame, uint> FrameSizeChanged;

        /// <summary>
        /// Invokes the NitroFileFrame.FrameSizeChanged event.
        /// </summary>
        public void InvokeFrameSizeChanged()
        {
            if (FrameSizeChanged == null)
            {
                return;
            }
            // The handler receives the full frame size, data plus 8.
            FrameSizeChanged(this, this.FrameSize);
        }
        #endregion
    }
}
