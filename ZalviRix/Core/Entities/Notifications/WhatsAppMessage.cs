/*
 * Entity with the same members as WhatsAppMessageDTO; fromMe is a bool, while self, isForwarded
 * and time are ints.
 */
namespace ZalviRix.Core.Entities.Notifications
{
    public class WhatsAppMessage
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
