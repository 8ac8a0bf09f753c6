using System;
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Defines a structure for fault code information when using the Module Query Fault History method.
    /// </summary>
    public struct FaultCodeAttribute
    {
        /// <summary>
        /// As a struct, the default value has all three fields null, so Description, Name and Value
        /// can return null even though the constructor is never called.
        /// </summary>
        private string descriptionField;

        private string nameField;

        private string valueField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.FaultCodeAttribute" /> structure.
        /// </summary>
        /// <param name="description">Description of the specific attribute.</param>
        /// <param name="name">Specifies the attribute name.</param>
        /// <param name="value">Specifies the attribute value.</param>
        public FaultCodeAttribute(string description, string name, string value)
        {
            this.descriptionField = description;
            this.nameField = name;
            this.valueField = value;
        }

        /// <summary>
        /// Gets the description of the specific attribute.
        /// </summary>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
        }

        /// <summary>
        /// Gets the specific attribute name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.nameField;
            }
        }

        /// <summary>
        /// Gets the specific attribute value.
        /// </summary>
        public string Value
        {
            get
            {
                return this.valueField;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Formats as "description : name=value", e.g. a description Speed, name Max and value
            // 120 give "Speed : Max=120"; a null field yields an empty slot, since string.Format
            // writes null as empty.
            return string.Format("{0} : {1}={2}", this.descriptionField, this.nameField, this.valueField);
        }

        /// <summary>
        /// The attribute's value as a number (occurrences, SPN, FMI); 0 when it is none.
        /// </summary>
        public static implicit operator int(FaultCodeAttribute attribute)
        {
            int result;
            return int.TryParse(attribute.valueField, out result) ? result : 0;
        }
    }

    /// <summary>
    /// Defines a structure for fault code metadata when using the Module Query Fault History method.
    /// </summary>
    public struct FaultCodeGroup
    {
        /// <summary>
        /// A default FaultCodeGroup has Id 0 and Cookie 0, which cannot be told apart from one
        /// constructed with those values.
        /// </summary>
        private int cookieField;

        private uint idField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.FaultCodeGroup" /> structure.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="cookie">The cookie.</param>
        public FaultCodeGroup(uint id, int cookie)
        {
            this.idField = id;
            this.cookieField = cookie;
        }

        /// <summary>
        /// Gets the fault code cookie.
        /// </summary>
        public int Cookie
        {
            get
            {
                return this.cookieField;
            }
        }

        /// <summary>
        /// Gets the fault code id.
        /// </summary>
        public uint Id
        {
            get
            {
                return this.idField;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Formats as "Id : 7, Cookie : -1" for id 7 and cookie -1; Id is unsigned but Cookie
            // is signed, so only the cookie can print a minus sign.
            return "Id : " + this.idField.ToString()
                    + ", Cookie : " + this.cookieField.ToString();
        }
    }

    /// <summary>
    /// Contains the event data for the FaultCodeReceived event.
    /// </summary>
    public class FaultCodeReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// The fault code is held as given, including null; this class adds no check of its own.
        /// </summary>
        private IXvdsFaultCode faultCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.FaultCodeReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="faultCode">The fault code.</param>
        public FaultCodeReceivedEventArgs(IXvdsFaultCode faultCode)
            : base()
        {
            this.faultCode = faultCode;
        }

        /// <summary>
        /// Event data for a module's whole fault list (FaultCodes and ModuleShortName) rather than one fault code.
        /// </summary>
        public FaultCodeReceivedEventArgs()
        {
        }

        /// <summary>
        /// The fault codes now standing on the module named by ModuleShortName.
        /// </summary>
        public IList<IXvdsFaultCode> FaultCodes { get; set; }

        public string ModuleShortName { get; set; }

        /// <summary>
        /// Gets the fault code.
        /// </summary>
        public IXvdsFaultCode FaultCode
        {
            get
            {
                return this.faultCode;
            }
        }
    }

    /// <summary>
    /// Contains the event data for the FaultInformationReceived event.
    /// </summary>
    public class FaultInformationReceivedEventArgs : EventArgs
    {
        private bool freezeFrameAvailableField;

        private int freezeFrameCategoryIdField;

        private string freezeFrameCategorySymbolicNameField;

        private string headerTextField;

        private string faultCodeField;

        private IXvdsModule moduleField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.FaultInformationReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="headerText">The header text.</param>
        /// <param name="faultText">The fault text.</param>
        /// <param name="freezeFrameAvailable">if set to <c>true</c> [freeze frame available].</param>
        /// <param name="freezeFrameCategoryId">The freeze frame category id.</param>
        /// <param name="freezeFrameCategorySymbolicName">Name of the freeze frame category symbolic.</param>
        public FaultInformationReceivedEventArgs(IXvdsModule module, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryId, string freezeFrameCategorySymbolicName)
            : base()
        {
            this.moduleField = module;
            this.headerTextField = headerText;
            // The faultText argument is stored in a field named faultCodeField and returned by
            // FaultText; both names refer to the same text.
            this.faultCodeField = faultText;
            this.freezeFrameAvailableField = freezeFrameAvailable;
            // The category id and symbolic name are stored as given, whether or not a freeze frame
            // is available, so readers should check FreezeFrameAvailable before relying on them.
            this.freezeFrameCategoryIdField = freezeFrameCategoryId;
            this.freezeFrameCategorySymbolicNameField = freezeFrameCategorySymbolicName;
        }

        /// <summary>
        /// Gets the module.
        /// </summary>
        public IXvdsModule Module
        {
            get
            {
                return this.moduleField;
            }
        }

        /// <summary>
        /// Gets the header text.
        /// </summary>
        public string HeaderText
        {
            get
            {
                return this.headerTextField;
            }
        }

        /// <summary>
        /// Gets the fault text.
        /// </summary>
        public string FaultText
        {
            get
            {
                return this.faultCodeField;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [freeze frame available]. See <see cref="Dorvodor.Xvds.Enumerations.FaultInformationFlags" />.
        /// </summary>
        public bool FreezeFrameAvailable
        {
            get
            {
                return this.freezeFrameAvailableField;
            }
        }

        /// <summary>
        /// Gets the freeze frame category identifier.
        /// </summary>
        public int FreezeFrameCategoryId
        {
            get
            {
                return this.freezeFrameCategoryIdField;
            }
        }

        /// <summary>
        /// Gets the name of the freeze frame category symbolic.
        /// </summary>
        public string FreezeFrameCategorySymbolicName
        {
            get
            {
                return this.freezeFrameCategorySymbolicNameField;
            }
        }
    }

    /// <summary>
    /// Contains the event data for the GaugeMessageReceived event.
    /// </summary>
    public class GaugeMessageReceivedEventArgs : EventArgs
    {
        private bool handledField;

        private string messageField;

        private IXvdsModule moduleField;

        private int rangeHighField;

        private int rangeLowField;

        private int reasonField;

        private string titleField;

        private string unitsField;

        private int valueField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.GaugeMessageReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="rangeHigh">The range high.</param>
        /// <param name="rangeLow">The range low.</param>
        /// <param name="value">The value.</param>
        /// <param name="units">The units.</param>
        /// <param name="reason">The reason.</param>
        public GaugeMessageReceivedEventArgs(IXvdsModule module, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason)
            : base()
        {
            this.moduleField = module;
            this.titleField = title;
            this.messageField = message;
            // The constructor takes rangeHigh before rangeLow; callers passing arguments by
            // position must keep that order, since nothing here checks that low is not above high
            // or that Value lies within the range.
            this.rangeHighField = rangeHigh;
            this.rangeLowField = rangeLow;
            this.valueField = value;
            this.unitsField = units;
            this.reasonField = reason;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Dorvodor.Xvds.GaugeMessageReceivedEventArgs" /> is handled.
        /// </summary>
        public bool Handled
        {
            get
            {
                return this.handledField;
            }
            // Handled starts false because the constructor never sets it; a handler sets it to
            // true so the raiser can tell the message was dealt with.
            set
            {
                this.handledField = value;
            }
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message
        {
            get
            {
                return this.messageField;
            }
        }

        /// <summary>
        /// Gets the module.
        /// </summary>
        public IXvdsModule Module
        {
            get
            {
                return this.moduleField;
            }
        }

        /// <summary>
        /// Gets the high analog range setting.
        /// </summary>
        public int RangeHigh
        {
            get
            {
                return this.rangeHighField;
            }
        }

        /// <summary>
        /// Gets the low analog range setting.
        /// </summary>
        public int RangeLow
        {
            get
            {
                return this.rangeLowField;
            }
        }

        /// <summary>
        /// Gets the reason.
        /// </summary>
        public int Reason
        {
            get
            {
                return this.reasonField;
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.titleField;
            }
        }

        /// <summary>
        /// Gets the units.
        /// </summary>
        public string Units
        {
            get
            {
                return this.unitsField;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public int Value
        {
            get
            {
                return this.valueField;
            }
        }
    }

    /// <summary>
    /// Contains the event data for the GeneralMessageReceived event.
    /// </summary>
    public class GeneralMessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Choices is a single string, not a list; any splitting into separate options is left to
        /// the reader.
        /// </summary>
        private string choicesField;

        private bool handledField;

        private string messageField;

        private IXvdsModule moduleField;

        /// <summary>
        /// Number is a short, so values outside -32768 to 32767 must be narrowed by the caller
        /// before construction.
        /// </summary>
        private short numberField;

        private int reasonField;

        private string titleField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.GeneralMessageReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="number">The number.</param>
        /// <param name="choices">The choices.</param>
        /// <param name="reason">The reason.</param>
        public GeneralMessageReceivedEventArgs(IXvdsModule module, string title, string message, short number, string choices, int reason)
            : base()
        {
            this.moduleField = module;
            this.titleField = title;
            this.messageField = message;
            this.numberField = number;
            this.choicesField = choices;
            this.reasonField = reason;
        }

        /// <summary>
        /// Gets the choices.
        /// </summary>
        public string Choices
        {
            get
            {
                return this.choicesField;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Dorvodor.Xvds.GeneralMessageReceivedEventArgs" /> is handled.
        /// </summary>
        public bool Handled
        {
            get
            {
                return this.handledField;
            }
            // Handled starts false because the constructor never sets it; a handler sets it to
            // true so the raiser can tell the message was dealt with.
            set
            {
                this.handledField = value;
            }
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message
        {
            get
            {
                return this.messageField;
            }
        }

        /// <summary>
        /// Gets the module.
        /// </summary>
        public IXvdsModule Module
        {
            get
            {
                return this.moduleField;
            }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        public short Number
        {
            get
            {
                return this.numberField;
            }
        }

        /// <summary>
        /// Gets the reason.
        /// </summary>
        public int Reason
        {
            get
            {
                return this.reasonField;
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.titleField;
            }
        }
    }

    /// <summary>
    /// Contains the event data for the GenericDataInputMessageReceived event.
    /// </summary>
    public class GenericDataInputMessageReceivedEventArgs : GenericMessageReceivedEventArgs
    {
        private string responseMessageField;

        private int bufferSizeField;

        /// <summary>
        /// PasswordCharacter is stored for handlers to use when showing typed input; this class
        /// does not apply it to ResponseMessage.
        /// </summary>
        private char passwordCharField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.GenericDataInputMessageReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttonReason">The button reason.</param>
        /// <param name="iconReason">The icon reason.</param>
        /// <param name="result">The result.</param>
        /// <param name="responseMsg">The response message.</param>
        /// <param name="bufSize">Size of the buf.</param>
        /// <param name="passwordChar">The password character.</param>
        public GenericDataInputMessageReceivedEventArgs(string message, int buttonReason, int iconReason, int result, string responseMsg, int bufSize, char passwordChar)
            : base(message, buttonReason, iconReason, result)
        {
            // The response starts as the value passed in and stays that way unless a handler
            // assigns ResponseMessage, so the caller reads back either the original text or the
            // handler's reply.
            this.responseMessageField = responseMsg;
            // BufferSize is stored only for handlers to read; this class never uses it to limit
            // ResponseMessage.
            this.bufferSizeField = bufSize;
            this.passwordCharField = passwordChar;
        }

        /// <summary>
        /// Gets or sets the response message.
        /// </summary>
        public string ResponseMessage
        {
            get
            {
                return this.responseMessageField;
            }
            // This setter is the only way a handler returns typed input; nothing here trims or
            // checks the reply against BufferSize, so a caller that copies it into a fixed buffer
            // must enforce that limit itself.
            set
            {
                this.responseMessageField = value;
            }
        }

        /// <summary>
        /// Gets the size of the buffer expected by the user defined callback function.
        /// </summary>
        public int BufferSize
        {
            get
            {
                return this.bufferSizeField;
            }
        }

        /// <summary>
        /// Gets the required password character.
        /// </summary>
        public char PasswordCharacter
        {
            get
            {
                return this.passwordCharField;
            }
        }
    }

    /// <summary>
    /// Contains the event data for the GenericMessageReceived event.
    /// </summary>
    public class GenericMessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// The other event data classes return their strings as stored, so only Message here and in
        /// the derived data input class is guaranteed non-null.
        /// </summary>
        private string messageField;

        /// <summary>
        /// The constructor parameters are named buttonReason and iconReason but are kept and
        /// exposed as Buttons and Icon; both are passed through as plain integers with no range
        /// check.
        /// </summary>
        private int buttonsField;

        private int iconField;

        private int resultField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dorvodor.Xvds.GenericMessageReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttonReason">The button reason.</param>
        /// <param name="iconReason">The icon reason.</param>
        /// <param name="result">The result.</param>
        public GenericMessageReceivedEventArgs(string message, int buttonReason, int iconReason, int result)
            : base()
        {
            this.messageField = message;
            this.buttonsField = buttonReason;
            this.iconField = iconReason;
            this.resultField = result;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message
        {
            get
            {
                // A null message reads as an empty string, so handlers can use the text without a
                // null check; this is the only getter here that substitutes a value for null.
                if (this.messageField == null)
                {
                    return string.Empty;
                }

                return this.messageField;
            }
        }

        /// <summary>
        /// Gets the buttons.
        /// </summary>
        public int Buttons
        {
            get
            {
                return this.buttonsField;
            }
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public int Icon
        {
            get
            {
                return this.iconField;
            }
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        public int Result
        {
            get
            {
                return this.resultField;
            }
            // Result is writable so a handler can report which choice was made; it begins as the
            // result passed to the constructor, so an unhandled message yields that initial value.
            set
            {
                this.resultField = value;
            }
        }
    }
}
