namespace BaiDuDiskTrans.Model
{
    /// <summary>
    /// A file shown in a transfer row: its name, its size as shown text, and its local path.
    /// </summary>
    public class BaiduFile
    {
        public string server_filename { get; set; }
        public string sizeMB { get; set; }
        public string path { get; set; }
    }
}
