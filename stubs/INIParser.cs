// Stand-in for the INIParser plug-in: it hands the reading on to the ini-parser-netstandard package.
using IniParser;
using IniParser.Model;

public class INIParser
{
    IniData data;

    public void Open(string path) => data = new FileIniDataParser().ReadFile(path);

    public string ReadValue(string section, string key, string defaultValue) => data[section]?[key] ?? defaultValue;

    public void Close() => data = null;
}
