/*
 * Exception whose base message is the theme text, adding an optional Detail string; ID stays at
 * its initial -1.
 */
using System;

namespace netG
{
    public class CamException : System.Exception
    {
        public int ID { get; } = -1;
        public string Detail { get; } = string.Empty;
        public CamException(string theme, string detailMsg = "")
            : base(theme)
        {
            Detail = detailMsg;
        }

        public CamMsgRank Rank { get; }
    }
}
