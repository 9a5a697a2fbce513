using System;
using System.Xml.Serialization;

namespace GameFrame
{
    //The members of this class need to be public
    //So do the members of THEIR members!!
    //Example, if Save data has a player class defined in it, the player members also need to be set to public
    //  and it helps to add the [XmlIgnore] somewhere in there to try and reduce size
    [Serializable()]
    public class SavedData
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public SavedData()
        {
        }
    }
}
