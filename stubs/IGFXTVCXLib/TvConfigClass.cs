// Stand-in for the graphics driver's TV configuration COM object (IGFXTVCXLib.TvConfigClass).
// The real object drives the TV encoder of the display hardware, which can't be had here; this
// plain class only holds one TV's state in fields so that the wizard's code can run against it.
// It starts as one analog TV on S-Video and offers every format of TVFORMATS.
namespace IGFXTVCXLib
{
    public class TvConfigClass
    {
        /// <summary>
        /// The settings that SaveCurrentConfig/RestoreOldConfig and Save/ApplySavedSettings keep.
        /// </summary>
        private struct Settings
        {
            public uint TvType, Connector, Format, PosX, PosY, SizeX;
        }

        private const uint connected = 1;          // S-Video, as ConnectorSelectionPage codes it
        private Settings current, old, saved;

        public TvConfigClass()
        {
            current.TvType = 1;
            current.Connector = connected;
            current.Format = GetDefaultFormat;
            current.PosX = PosXDefault;
            current.PosY = PosYDefault;
            current.SizeX = SizeDefault;
            old = current;
            saved = current;
        }

        public uint TvType { get { return current.TvType; } }
        public uint ActiveTVConnector { get { return current.Connector; } }
        public uint ConnectedTVOut { get { return connected; } }
        public uint IsDigitalTVConnected { get { return 0; } }
        public uint IsChipsetAboveBW { get { return 1; } }
        public uint IsTVDualActive { get { return 0; } }
        public uint GetDefaultFormat { get { return 0x1; } }           // NTSC M
        public uint CurrentTvFormat { get { return current.Format; } }
        public uint AvailableFormats { get { return 0xFFFFFFFF; } }
        public uint NativeResolution { get { return 0x08000000; } }   // 720p60
        public uint PosX { get { return current.PosX; } }
        public uint PosY { get { return current.PosY; } }
        public uint SizeX { get { return current.SizeX; } }
        public uint PosXDefault { get { return 10; } }
        public uint PosYDefault { get { return 10; } }
        public uint SizeDefault { get { return 50; } }
        public uint PosXMin { get { return 0; } }
        public uint PosXMax { get { return 20; } }
        public uint PosYMin { get { return 0; } }
        public uint PosYMax { get { return 20; } }
        public uint PosXStep { get { return 1; } }
        public uint PosYStep { get { return 1; } }
        public uint SizeMin { get { return 0; } }
        public uint SizeMax { get { return 100; } }
        public uint SizeStep { get { return 5; } }

        public void Init() { }
        public void Exit() { }
        public void SaveCurrentConfig() { old = current; }
        public void RestoreOldConfig() { current = old; }
        public void Save() { saved = current; }
        public void ApplySavedSettings() { current = saved; }

        /// <summary>
        /// 0x40 (automatic connector selection) goes back to the connected output.
        /// </summary>
        public void SetTvConnector(uint connector)
        {
            current.Connector = (connector == 0x40) ? connected : connector;
        }

        public void SetTvControlTo(uint control) { current.TvType = control; }

        public void SetFormatParams(uint width, uint height, uint format) { current.Format = format; }

        public void SetControlParams(uint posX, uint posY, uint sizeX, uint sizeY, uint flag)
        {
            current.PosX = posX;
            current.PosY = posY;
            current.SizeX = sizeX;
        }
    }
}
