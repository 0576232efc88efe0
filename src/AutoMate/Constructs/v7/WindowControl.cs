namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A control a version 7 window trigger looks for; the Check flags say which fields must
    /// match.
    /// </summary>
    public class WindowControl
    {
        public string Name { get; set; }

        public string Class { get; set; }

        public string Value { get; set; }

        public string Type { get; set; }

        public int Xpos { get; set; }

        public int Ypos { get; set; }

        public bool CheckName { get; set; }

        public bool CheckClass { get; set; }

        public bool CheckValue { get; set; }

        public bool CheckType { get; set; }

        public bool CheckPosition { get; set; }
    }
}
