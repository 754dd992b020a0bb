/*
 * Email parses one raw mail address line into a display name, a full address, the part before '@'
 * and a lowercased server, and it also holds per-message data such as number, id, size, subject,
 * return path and list server, plus integer action codes. Callers go through SetAddress or
 * determineAddress. These screen the raw text using the characters set through IllegalChars, so
 * IllegalChars must be set first for that screen to apply. Text that fails the screen becomes
 * "DeleteThis". setEmail then runs setName, setAddress and setServer in that order, and setServer
 * reads the address setAddress stored. Any failure ends in setError's fixed placeholder with the
 * DELETE code. CheckSecret searches the stored Subject and sets Action to ACCEPT on a match.
 */
namespace LumiSoft.Net.POP3.Client
{
    #region references

    using System;

    #endregion

    public class Email
    {
        /// <summary>
        /// address, server, name and emailName hold "none" until setEmail or setError overwrites
        /// them.
        /// </summary>
        private string address = "none";
        private string server = "none";
        private string name = "none";
        private string emailName = "none";
        /// <summary>
        /// Holds one of the private codes below; it stays NONE until setError, CheckSecret or the
        /// Action setter changes it.
        /// </summary>
        private int action = NONE;
        private bool secret;
        private bool checkCase;
        private int messageNumber;
        private string messageId;
        private string returnPath = "None";
        private string listServer = "None";
        private string subject = "None";
        private int messageSize;
        private bool firstTime = false;
        /// <summary>
        /// Both server action codes start at PENDING and change only through their public setters.
        /// </summary>
        private int mailServerAction = PENDING;
        private string info;
        private int listServerAction = PENDING;
        private string illegalString = "";
        /// <summary>
        /// Null means SetAddress and determineAddress do no character screening.
        /// </summary>
        private char[] illegalChars;
        private string ipAddresses = "";

        private const int NONE = -1;
        private const int ACCEPT = 100;
        private const int DENY = 200;
        private const int PENDING = 300;
        private const int DELETE = 400;

        public Email()
        {
        }

        public string IpAddresses
        {
            // Reads as "none" for null or empty, and the setter trims, so a value of only spaces
            // also reads back as "none"; a null value makes the setter's Trim throw.
            get
            {
                if (this.ipAddresses == null || this.ipAddresses.Length == 0)
                {
                    return "none";
                }
                return this.ipAddresses;
            }
            set
            {
                this.ipAddresses = value.Trim();
            }
        }

        public string ListServer
        {
            get
            {
                return listServer;
            }

            // string.Split always yields at least one element, so any non-null value reaches
            // checkString and is trimmed, cut to 64 characters and stripped of double quotes;
            // blank input becomes "none".
            set
            {
                this.listServer = "None";
                string[] theArray = value.Split(' ');
                if (theArray != null && theArray.Length >= 1)
                {
                    this.listServer = checkString(value.Trim(), 64);
                }
            }
        }

        public string ReturnPath
        {
            get
            {
                return returnPath;
            }

            set
            {
                this.returnPath = "None";
                string myString = value.Replace('<', ' ').Replace('>', ' ');
                myString = myString.ToLower().Trim();
                string[] theArray = value.Split(' ');
                if (theArray != null && theArray.Length >= 1)
                {
                    this.returnPath = checkString(myString.Trim(), 64);
                }
            }
        }

        public int ListServerAction
        {
            get
            {
                return listServerAction;
            }

            set
            {
                this.listServerAction = value;
            }
        }

        public int MailServerAction
        {
            get
            {
                return mailServerAction;
            }

            set
            {
                this.mailServerAction = value;
            }
        }

        public bool FirstTime
        {
            get
            {
                return firstTime;
            }

            set
            {
                firstTime = value;
            }
        }

        public int Action
        {
            get
            {
                return action;
            }

            set
            {
                action = value;
            }
        }

        /// <summary>
        /// Resets name, action, secret and firstTime before parsing, so values from an earlier
        /// address never survive; the "DeleteThis" sentinel skips parsing and goes straight to
        /// setError.
        /// </summary>
        private void setEmail(string myString)
        {
            bool result = true;
            this.name = "None";
            this.action = NONE;
            this.secret = false;
            this.firstTime = false;
            if (myString != "DeleteThis")
            {
                // Only when two or more '@' appear is the line cut down to the part after its last
                // comma, or if there is no comma its last space, and only if that part still holds
                // an '@' after its first character.
                if (myString.IndexOf('@') != myString.LastIndexOf('@'))
                {
                    if (myString.IndexOf(',') > 0)
                    {
                        string tempString = myString.Substring(myString.LastIndexOf(',') + 1);
                        if (tempString.IndexOf('@') > 0)
                        {
                            myString = tempString.Trim();
                        }
                    }
                    else if (myString.IndexOf(" ") > 0)
                    {
                        string tempString = myString.Substring(myString.LastIndexOf(" "));
                        if (tempString.IndexOf('@') > 0)
                        {
                            myString = tempString.Trim();
                        }
                    }

                }
                // setName's result is ignored, so a line without a display name still succeeds
                // with name "None"; setAddress must run before setServer because setServer splits
                // the stored address.
                this.setName(myString);
                if (result)
                {
                    result = this.setAddress(myString);
                }
                if (result)
                {
                    result = this.setServer(this.address);
                }
            }
            else
            {
                this.setError();
            }

            // A failure in setAddress or setServer replaces every parsed part with the
            // placeholder, including values setServer had already written.
            if (!result)
            {
                this.setError();
            }

            // Runs on both outcomes, so info always matches the final fields.
            this.setInfo();

        }

        private bool setServer(string address)
        {
            if (address.IndexOf('@') > 2)
            {
                string[] theServer = address.Split('@');
                if (theServer.Length == 2)
                {
                    this.emailName = this.checkString(theServer[0].Trim(), 64);
                    this.server = this.checkString(theServer[1].Trim().ToLower(), 64);
                    if (theServer[0].Trim() == "" || theServer[1].Trim() == "")
                    {
                        return false;
                    }
                }
                return theServer.Length == 2;
            }
            return false;
        }

        private bool setAddress(string myString)
        {
            int lt = myString.LastIndexOf('<');
            int gt = myString.LastIndexOf('>');
            if (gt > lt)
            {
                myString = myString.Substring(lt + 1, gt - lt - 1);
            }
            if (myString.IndexOf('@') >= 1)
            {
                this.address = this.checkString(myString.Trim(), 150);
                this.address = this.address.Replace("\"", "");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the same placeholder address and parts every time, along with the DELETE code.
        /// </summary>
        private void setError()
        {
            this.address = "IllegalAddressDeletedBy@mailfilter.example";
            this.server = "mailfilter.example";
            this.emailName = "IllegalAddressDeletedBy";
            this.name = "DELETE";
            this.action = DELETE;
        }

        /// <summary>
        /// Builds a CRLF-separated name/value summary of the parsed fields, ending with an extra
        /// line feed.
        /// </summary>
        private void setInfo()
        {
            info = "name = " + this.name + "\r\n";
            info += "emailName = " + this.emailName + "\r\n";
            info += "server = " + this.server + "\r\n";
            info += "address = " + this.address + "\r\n";
            info += "action = " + this.action.ToString() + "\r\n\n";
        }

        private bool setName(string myString)
        {
            int firstMark = myString.IndexOf('"');
            int secondMark = myString.LastIndexOf('"');
            if (firstMark < 0)
            {
                secondMark = myString.IndexOf('<');
                if (secondMark > 3)
                {
                    firstMark = -1;
                }
                else
                {
                    secondMark = firstMark;
                }
            }
            if (secondMark > firstMark)
            {
                string tempString = myString.Substring(firstMark + 1, secondMark - firstMark - 1);
                if (tempString.Trim().Length > 0)
                {
                    this.name = this.checkString(tempString.Trim(), 50);
                }
                else
                {
                    this.name = "None";
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Write-only; an empty string turns screening off, and a null value throws at Length.
        /// </summary>
        public string IllegalChars
        {
            set
            {
                illegalString = value;
                if (illegalString.Length == 0)
                {
                    this.illegalChars = null;
                }
                else
                {
                    this.illegalChars = illegalString.ToCharArray();
                }
            }
        }

        public void SetAddress(string currentAddress)
        {
            bool result = true;
            currentAddress = checkString(currentAddress, 150);
            if (currentAddress.Length < 5)
            {
                result = false;
            }
            if (this.illegalChars != null)
            {
                for (int k = 0; result && k < this.illegalChars.Length; k++)
                {
                    if (currentAddress.IndexOf(this.illegalChars[k]) >= 0)
                    {
                        result = false;
                    }
                }
            }
            if (!result)
            {
                currentAddress = "DeleteThis";
            }
            currentAddress = currentAddress.Replace(" ", "");
            currentAddress = currentAddress.Replace("()", "");
            this.setEmail(this.checkString(currentAddress, 150));
        }

        /// <summary>
        /// Stricter than SetAddress: it also rejects "&lt;&lt;", a missing '@' or one at index 0 or
        /// 1, and more than one '@'. Spaces are kept, and setEmail's multiple-'@' cut never applies
        /// to lines passed from here.
        /// </summary>
        public void determineAddress(string line)
        {
            bool result = true;
            if (line.Length < 5)
            {
                result = false;
            }
            if (this.illegalChars != null)
            {
                for (int k = 0; result && k < this.illegalChars.Length; k++)
                {
                    if (line.IndexOf(this.illegalChars[k]) >= 0)
                    {
                        result = false;
                    }
                }
            }
            if (result)
            {
                if (line.IndexOf("<<") >= 0 || line.IndexOf('@') <= 1)
                {
                    result = false;
                }
            }
            if (result)
            {
                if (line.IndexOf('@') != line.LastIndexOf('@'))
                {
                    result = false;
                }
            }
            if (!result)
            {
                line = "DeleteThis";
            }
            this.setEmail(line);
        }

        public int MessageSize
        {
            get
            {
                return messageSize;
            }

            set
            {
                messageSize = value;
            }
        }

        public string EmailName
        {
            get
            {
                return emailName;
            }
        }

        public string Server
        {
            get
            {
                return server;
            }
        }

        public bool CheckCase
        {
            get
            {
                return checkCase;
            }
            set
            {
                checkCase = value;
            }
        }

        /// <summary>
        /// Trims, cuts to length and trims again, returning "none" for null or blank input. Double
        /// quotes are stripped after the cut, so the result can be shorter than length: ("\"ab\"",
        /// 3) is cut to "\"ab" and returned as "ab". Input made only of quotes returns "".
        /// </summary>
        private string checkString(string myString, int length)
        {
            string newString = "none";
            if (myString != null)
            {
                myString = myString.Trim();
                if (myString.Length > length)
                {
                    myString = myString.Substring(0, length).Trim();
                }
                if (myString.Length > 0)
                {
                    newString = myString;
                }
            }

            newString = newString.Replace("\"", "");
            return newString;
        }

        /// <summary>
        /// Clears secret first and returns false when the subject is shorter than mySecret. When
        /// CheckCase is true both sides are lowercased, which makes the match case-insensitive.
        /// Only a match changes Action (to ACCEPT); a miss leaves it as it was, and a null mySecret
        /// throws.
        /// </summary>
        public bool CheckSecret(string mySecret)
        {
            this.secret = false;
            if (this.subject != null)
            {
                if (this.subject.Length >= mySecret.Length)
                {
                    int index;
                    if (this.checkCase)
                    {
                        index = this.subject.ToLower().IndexOf(mySecret.ToLower());
                    }
                    else
                    {
                        index = this.subject.IndexOf(mySecret);
                    }
                    if (index >= 0)
                    {
                        this.secret = true;
                        this.Action = ACCEPT;
                    }
                    else
                    {
                        this.secret = false;
                    }
                }
            }

            return this.secret;
        }

        public string MessageId
        {
            get
            {
                return messageId;
            }

            set
            {
                messageId = value;
            }
        }

        public int MessageNumber
        {
            get
            {
                return messageNumber;
            }

            set
            {
                messageNumber = value;
            }
        }

        public string Subject
        {
            get
            {
                return subject;
            }

            // Null values and values of two characters or fewer are stored as "None", so the
            // subject is never null; longer values are capped at 245 characters with quotes
            // removed.
            set
            {
                if (value != null && value.Length > 2)
                {
                    subject = checkString(value, 245);
                }
                else
                {
                    subject = "None";
                }
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string Address
        {
            get
            {
                return address;
            }
        }
    }
}
