/*
 * Data shape for a WhatsApp message with lower-case member names kept as written; fromMe is a
 * bool, but self, isForwarded and time are ints.
 */
namespace ZalviRix.Core.DTOs.Notifications
{
    public class WhatsAppMessageDTO
    {
        public string id { get; set; }

        public string body { get; set; }

        public bool fromMe { get; set; }

        public int self { get; set; }

        public int isForwarded { get; set; }

        public string author { get; set; }

        public int time { get; set; }

        public string chatId { get; set; }

        public int messageNumber { get; set; }

        public string type { get; set; }

        public string senderName { get; set; }
    }
}
