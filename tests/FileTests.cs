/*
 * Writes a string with ValueOverTime and reads it back; deleting the file first makes the first
 * read return null, and deleting it afterwards leaves no file for later runs.
 */
using System.IO;
using Xunit;

public class FileTests
{
    [Fact]
    public void ValueOverTimeWritesAndReadsAStringFile()
    {
        ValueOverTime files = TestScene.Make<ValueOverTime>();
        File.Delete(files.pathForDocumentsFile("value-over-time.txt"));
        Assert.Null(files.readStringFromFile("value-over-time.txt"));

        files.writeStringToFile("best 1234", "value-over-time.txt");
        Assert.Equal("best 1234", files.readStringFromFile("value-over-time.txt"));
        File.Delete(files.pathForDocumentsFile("value-over-time.txt"));
    }
}
