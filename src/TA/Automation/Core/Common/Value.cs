namespace TA.Automation.Core.Common
{
    /// <summary>
    /// Names of commands and of their methods that the expert view treats specially. The names
    /// compared without lowering case are lower case.
    /// </summary>
    public static class Value
    {
        public const string CMD_IF_BLOCK = "If";
        public const string CMD_VARIABLE = "Variable";
        public const string CMD_DIALOG = "Dialog";
        public const string CMD_SELECT_CASE = "SelectCase";
        public const string CMD_CASE = "Case";
        public const string CMD_SQL = "SQL";
        public const string CMD_IMAGE_FROM_BYTES = "imagefrombytes";
        public const string CMD_IMAGE_FROM_BYTES_ARGB = "argb";
        public const string CMD_MAILMESSAGE = "mailmessage";
        public const string CMD_MAILMESSAGE_ALTERNATEVIEW = "alternateview";
        public const string CMD_MAILMESSAGE_Attachment = "attachment";
        public const string CMD_DIRECTORY = "Directory";
        public const string CMD_DIRECTORY_MOVE = "Move";
        public const string CMD_DIRECTORY_RENAME = "Rename";
        public const string CMD_FILE = "File";
        public const string CMD_FILE_RENAME = "Rename";
        public const string CMD_XML = "XML";
        public const string CMD_XML_READ = "Read";
        public const string CMD_XML_READ_TEXT = "ReadText";
        public const string CMD_XML_SAVE = "Save";
        public const string CMD_XML_WRITE = "Write";
        public const string CMD_XML_WRITE_ELEMENT = "WriteElement";
        public const string CMD_TYPE_CONVERTER = "TypeConverter";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertColor = "ConvertColor";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertFlagEnumValue = "ConvertFlagEnumValue";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertIntoEnumList = "ConvertIntoEnumList";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertIntoEnumValue = "ConvertIntoEnumValue";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertObject = "ConvertObject";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertIntoMessage = "ConvertIntoMessage";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertMessageIntoXmlElement = "ConvertMessageIntoXmlElement";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertStringArrayIntoString = "ConvertStringArrayIntoString";
        public const string CMD_TYPE_CONVERTER_METHOD_ConvertXmlNodeListIntoXml = "ConvertXmlNodeListIntoXml";
    }
}
