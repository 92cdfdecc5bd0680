using System;
using System.Collections.Generic;
using System.Linq;

namespace Monopolij.Remoting
{
    /// <summary>
    /// Text protocol for network play: a four-letter command, then space-separated parameters,
    /// where a quoted parameter may contain spaces. messageText, messageTextWithParams and
    /// expectedParams are parallel arrays indexed by (int)MessageType, so their order must match
    /// the enum.
    /// </summary>
    public class Message
    {
        #region Private Fields
        /// <summary>
        /// The list of static accepted message types.
        /// </summary>
        private static string[] messageText = new string[] 
        {
            "PLYR", "PLNO", "AVTR", // Connection
            "ROLL", "TURN",         // Start turn
            "DEBT",                 // Debt call
            "IBUY", "SELL",         // Buy/Unbuy
            "FRFS", "FRFT",         // Forfeit
            "OFRS", "OFRE", "OFRA", "OFRD", // Negotiations
            "LOTG", "LOTR",         // Gotcha
            //Chest cards
            "FUND", "JAIL"
        };

        /// <summary>
        /// The list of static accepted message types.
        /// </summary>
        private static string[] messageTextWithParams = new string[]
        {
            "PLYR {0} \"{1}\" {2}", "PLNO {0} {1}", "AVTR", // Connection
            "ROLL {0} {1} {2} {3}", "TURN",                 // Start turn
            "DEBT",                                         // Debt call
            "IBUY {0}", "SELL {0}",                         // Buy/Unbuy
            "FRFS", "FRFT {0}",                             // Forfeit
            "OFRS {0}", "OFRE", "OFRA", "OFRD",             // Negotiations
            "LOTG {0}", "LOTR {0}",                         // Gotcha
            //Chest cards
            "FUND {0} {1}", "JAIL {0} {1}"
        };

        /// <summary>
        /// Contains number of parameters are expected for each of the commands.
        /// </summary>
        private static int[] expectedParams = new int[]
        {
            3, 2, 0, // Connection
            4, 0,    // Start turn
            0,       // Debt call
            1, 1,    // Buy/Unbuy
            0, 1,    // Forfeit
            1, 0, 0, 0, // Negotiations
            1, 1,    // Gotcha
            //Chest cards
            2, 2
        };
        #endregion

        #region Public Methods
        public static string Create(MessageType type, params object[] data)
        {
            // The count must match exactly. A ROLL message needs four values, and passing two
            // throws with both values listed after "Arguments:".
            int expected = expectedParams[(int)type];
            if(data.Length != expected)
            {
                string args = string.Empty;
                foreach(object o in data)
                {
                    args += o + ",";
                }
                if (args.Length > 0)
                    args = args.Remove(args.Length - 1);
                throw new ArgumentException(
                    "Not enough or too many arguments." +
                    "\n  Command: " + type +
                    "\n  Arguments: " + args +
                    "\n  Expected: " + expected
                );
            }
            // Each value is inserted through its ToString. The PLYR name is wrapped in quotes so
            // Parse keeps it as one parameter even when it holds spaces.
            return string.Format(messageTextWithParams[(int)type], data);

        }
        /// <summary>
        /// Determines the command and optional parameters from a given string.
        /// </summary>
        /// <param name="message">The string to parse.</param>
        /// <returns>Returns a message containing the command and parameters.</returns>
        /// <exception cref="ArgumentException">Occurs when the command is invalid or the message too short.</exception>
        public static Message Parse(string message)
        {
            if (message.Length < 4)
                throw new ArgumentException("Message must be at least four characters long.");

            // The command is the first four characters, compared case-sensitively.
            string mt = message.Substring(0, 4);
            // Find command.
            int index = Array.FindIndex(messageText, s => mt == s);
            if (index < 0)
                throw new ArgumentException("Unknown command: " + mt);
            // The array position is the enum value, following the ordering rule on the class.
            MessageType command = (MessageType)index;

            // Parameters start after a single separator at position 4, so a message of exactly
            // five characters is treated as having none.
            if (message.Length > 5)
            {
                // Split on single spaces, so two spaces in a row produce an empty parameter unless
                // they sit inside quotes.
                string[] param = GetUnitedArray(message.Substring(5).Split(' '));
                return new Message(command, param, expectedParams[index] != param.Length, message);
            }
            else
                return new Message(command, null, expectedParams[index] != 0, message);
        }

        /// <summary>
        /// Rejoins space-split tokens that form one quoted parameter and strips the quotes, e.g. 1
        /// | "Big | Al" | 3 becomes 1 | Big Al | 3. A quote is only recognised at the start of a
        /// token; one in the middle is kept as text.
        /// </summary>
        private static string[] GetUnitedArray(string[] array)
        {
            List<string> l = new List<string>(array);

            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].StartsWith("\""))
                {
                    if (l[i].EndsWith("\""))
                    {
                        // Both "" and a lone quote become an empty string.
                        if (l[i].Length > 2)
                            l[i] = l[i].Substring(1, l[i].Length - 2);
                        else
                            l[i] = string.Empty;
                    }
                    else
                    {
                        int index = i + 1;
                        l[i] = l[i].Remove(0, 1);
                        // RemoveAt shifts the next token into position index, so index never has
                        // to advance. Without a closing quote, every remaining token is absorbed.
                        while (index < l.Count && !l[index].EndsWith("\""))
                        {
                            l[i] += " " + l[index];
                            l.RemoveAt(index);
                        }
                        if (index < l.Count)
                        {
                            // Removes the closing quote, which is the last character of that
                            // token.
                            l[i] += " " + l[index].Remove(l[index].Length - 1);
                            l.RemoveAt(index);
                        }
                    }
                }
            }
            return l.ToArray();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the type of <see cref="MessageType"/>.
        /// </summary>
        public MessageType MessageType
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets the parameters of the command. Returns null if the command has no parameters.
        /// </summary>
        public string[] Parameters
        {
            get { return param; }
            set { param = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates if the <see cref="MessageType"/> and parameters are valid.
        /// </summary>
        public bool IsValid
        {
            get { return valid; }
            set { valid = value; }
        }

        /// <summary>
        /// Gets or sets the raw data that is sent through the socket.
        /// </summary>
        public string RawData
        {
            get { return rawData; }
            set { rawData = value; }
        }
        #endregion

        #region Private Constructor
        /// <summary>
        /// Creates a new instance of <see cref="Message"/>.
        /// </summary>
        /// <param name="type">The type of message.</param>
        /// <param name="param">The parameters of the message. Can be null.</param>
        /// <param name="valid">Indicates whether this instance of <see cref="Message"/> is valid.</param>
        /// <param name="rawData">The raw data that is sent through the socket.</param>
        private Message(MessageType type, string[] param, bool valid, string rawData)
        {
            this.type = type;
            this.param = param;
            this.valid = valid;
            this.rawData = rawData;
        }
        #endregion

        #region Private Fields
        private MessageType type;
        private string[] param;
        private bool valid;
        private string rawData;
        #endregion
    }
}
