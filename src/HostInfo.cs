/*
 * A list of HostInfo entries, each holding a url and an integer w, both unset by default.
 */
using System.Collections.Generic;

public class LInfo
{
    public List<HostInfo> s;
}

public class HostInfo
{
    public string url = null;
    public int w = 0;
}
