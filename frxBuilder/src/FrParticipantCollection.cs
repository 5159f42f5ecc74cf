/*
 * Keeps an ordered list of participants whose unique IDs strictly increase in list order, and
 * converts it to and from a Participants XML element. AddNew and Add both check against the
 * largest ID present, and FromXml rebuilds the list through Add, so the XML must list participants
 * in ascending ID order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CynoVik
{
    class FrParticipantCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Scans every entry and yields 0 when the list is empty, so the first AddNew assigns ID 1.
        /// </summary>
        private int HighestID
        {
            get
            {
                int highestID = 0;
                for (int i = 0; i < this.List.Count; i++)
                    highestID = Math.Max(highestID, ((FrParticipant)List[i]).UniqueID);
                return highestID;
            }
        }

        public FrParticipant AddNew(string ParticipantName)
        {
            FrParticipant participant = new FrParticipant(HighestID + 1, ParticipantName);
            this.Add(participant);
            return participant;
        }

        public void Add(FrParticipant participant)
        {
            // A new ID must exceed every existing one: with IDs 1 and 4 present, 5 or higher is
            // accepted and 2 is rejected; gaps are allowed.
            if (participant.UniqueID <= HighestID)
                throw new ArgumentException("Participant with ID " + HighestID.ToString() + " already exists!");

            this.List.Add(participant);
        }

        public void Remove(int index)
        {
            // IDs are not renumbered, so removing the highest lets the next AddNew reuse its ID:
            // remove 3 from 1, 2, 3 and AddNew gives 3 again.
            this.List.RemoveAt(index);
        }

        public FrParticipant this[int index]
        {
            get { return ((FrParticipant)this.List[index]); }
        }

        #region XML

        public XmlNode ToXml(XmlDocument xdoc)
        {
            ValidateOrException();

            XmlNode xcoll = xdoc.CreateElement("Participants");

            foreach (FrParticipant item in this)
            {
                xcoll.AppendChild(item.ToXml(xdoc));
            }
            return xcoll;
        }

        /// <summary>
        /// Reads back a Participants element written by ToXml.
        /// </summary>
        public static FrParticipantCollection FromXml(XmlNode xcoll)
        {
            FrParticipantCollection ret = new FrParticipantCollection();
            foreach (XmlNode xn in xcoll.SelectNodes("Participant"))
            {
                ret.Add(FrParticipant.FromXml(xn));
            }
            return ret;
        }

        private void ValidateOrException()
        {
            return;
        }
        #endregion
    }

}
