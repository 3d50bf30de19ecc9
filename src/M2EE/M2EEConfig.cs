namespace Zenranix.M2EE
{
    /// <summary>
    /// How M2EERunner starts the server process.
    /// </summary>
    public class M2EEConfig
    {
        /// <summary>The runtime install folder; the server's launcher is in its launcher folder.</summary>
        public string RuntimeDir { get; set; }

        /// <summary>Working folder of the server process (the project's deployment folder).</summary>
        public string BaseDir { get; set; }

        /// <summary>The JVM arguments, already joined and quoted.</summary>
        public string JvmArguments { get; set; }

        public string JvmExePath { get; set; }

        /// <summary>The folder that receives the server process's own output.</summary>
        public string M2EELogDir { get; set; }

        /// <summary>Password of the admin port.</summary>
        public string ServerPassword { get; set; }

        /// <summary>The admin port.</summary>
        public int ServerPort { get; set; }

        /// <summary>Whether the admin port listens on all interfaces rather than on 127.0.0.1 only.</summary>
        public bool ServerPortPublic { get; set; }
    }
}
