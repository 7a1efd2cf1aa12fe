/*
 * Serializable holder of a logged-in name and an id, exposed through get/set properties over
 * private fields.
 */
using System;

[Serializable]
public class LiveConnectData
{
    public string LoggedInName
    {
        get
        {
            return this.loggedInName;
        }
        set
        {
            this.loggedInName = value;
        }
    }
    public string Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }

    private string loggedInName;

    private string id;
}
