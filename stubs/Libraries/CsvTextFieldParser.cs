// Stand-in for NotVisualBasic.FileIO (not served by any registry): the CSV field parser the
// 1.x recipe readers use, handing the work on to .NET's Microsoft.VisualBasic.FileIO.TextFieldParser.
using System;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace NotVisualBasic.FileIO
{
    public class CsvTextFieldParser : IDisposable
    {
        private readonly TextFieldParser _parser;

        public CsvTextFieldParser(StreamReader reader)
        {
            _parser = new TextFieldParser(reader) { TextFieldType = FieldType.Delimited };
        }

        public string[] Delimiters { get => _parser.Delimiters; set => _parser.SetDelimiters(value); }
        public bool HasFieldsEnclosedInQuotes { get => _parser.HasFieldsEnclosedInQuotes; set => _parser.HasFieldsEnclosedInQuotes = value; }
        public bool EndOfData => _parser.EndOfData;
        public string[] ReadFields() => _parser.ReadFields();
        public void Dispose() => _parser.Dispose();
    }
}
