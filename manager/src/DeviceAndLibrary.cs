using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace manager
{
    public class Tracks : ObservableCollection<Track>
    {
        public Tracks() : base() { }
    }

#pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/Library.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/Library.xsd", IsNullable = false)]
    public class LibraryInfo
    {
        private DeviceInfo device;

        private string playlistNameField;

        private string playlistRootPathField;

        private string deviceNameField;

        private string deviceRootPathField;

        private string nameField;

        public bool Validate()
        {
            if (!PlaylistRootPath.EndsWith("\\"))
                PlaylistRootPath += "\\";
            if (!DeviceRootPath.EndsWith("\\"))
                DeviceRootPath += "\\";

            foreach (DeviceInfo info in Configuration.Devices)
            {
                if (info.Name == DeviceName)
                {
                    device = info;
                    return true;
                }
            }
            return false;
        }

        public DeviceInfo Device { get { return device; } }

        public string PlaylistName
        {
            get
            {
                return this.playlistNameField;
            }
            set
            {
                this.playlistNameField = value;
            }
        }

        public string PlaylistRootPath
        {
            get
            {
                return this.playlistRootPathField;
            }
            set
            {
                this.playlistRootPathField = value;
            }
        }

        public string DeviceName
        {
            get
            {
                return this.deviceNameField;
            }
            set
            {
                this.deviceNameField = value;
            }
        }

        public string DeviceRootPath
        {
            get
            {
                return this.deviceRootPathField;
            }
            set
            {
                this.deviceRootPathField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/Device.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/Device.xsd", IsNullable = false)]
    public class DeviceInfo
    {
        private Encoding[] encoderField;

        private TextRule textField;

        private ArtworkRule artworkField;

        private StructureRule structureField;

        private string nameField;

        public bool RequireTranscoding(Encoding type)
        {
            foreach (Encoding encoding in this.Encoder)
            {
                if (encoding == type)
                    return false;
            }
            return true;
        }

        public Encoding TranscodedType(Encoding type)
        {
            if (!RequireTranscoding(type))
                return type;
            return Encoding.MP3;
        }

        public List<RuleAction> DetermineActions(Track track)
        {
            List<RuleAction> actions = new List<RuleAction>();

            if (RequireTranscoding(track.Encoding))
            {
                TranscodingAction action = new TranscodingAction(track.Encoding);
                actions.Add(action);
            }

            if (this.Text == TextRule.LATIN)
            {
                RomanizationAction action = new RomanizationAction();
                actions.Add(action);
            }

            if (this.Artwork == ArtworkRule.EMBED)
            {
                ArtworkEmbedAction action = new ArtworkEmbedAction();
                actions.Add(action);
            }

            if (this.Structure == StructureRule.ONELEVEL)
            {
                FlattenStructureAction action = new FlattenStructureAction();
                actions.Add(action);
            }

            return actions;
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Type", IsNullable = false)]
        public Encoding[] Encoder
        {
            get
            {
                return this.encoderField;
            }
            set
            {
                this.encoderField = value;
            }
        }

        public TextRule Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        public ArtworkRule Artwork
        {
            get
            {
                return this.artworkField;
            }
            set
            {
                this.artworkField = value;
            }
        }

        public StructureRule Structure
        {
            get
            {
                return this.structureField;
            }
            set
            {
                this.structureField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }
}
