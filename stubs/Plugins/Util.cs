// Stand-in for the Facebook sample's Util script: reads the Graph replies the game asks for.
using System;
using System.Collections.Generic;

public static class Util
{
    public static string GetPictureURL(string facebookID, int width, int height)
    {
        return "/" + facebookID + "/picture?width=" + width + "&height=" + height;
    }

    // {"id":..,"first_name":..,"last_name":..} to a map of strings.
    public static Dictionary<string, string> DeserializeJSONProfile(string response)
    {
        var profile = new Dictionary<string, string>();
        var dict = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
        if (dict != null)
            foreach (var pair in dict)
                if (!(pair.Value is Dictionary<string, object>) && !(pair.Value is List<object>))
                    profile[pair.Key] = Convert.ToString(pair.Value);
        return profile;
    }

    // The data list of the "friends" or "invitable_friends" edge of a /me reply.
    public static List<object> DeserializeJSONFriends(string response)
    {
        var dict = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
        object edge = null;
        if (dict != null && !dict.TryGetValue("friends", out edge))
            dict.TryGetValue("invitable_friends", out edge);
        return DataList(edge);
    }

    // The data list of a scores reply.
    public static List<object> DeserializeScores(string response)
    {
        return DataList(MiniJSON.Json.Deserialize(response));
    }

    // {"data":{"url":..}} to the url.
    public static string DeserializePictureURLObject(object pictureObj)
    {
        var picture = pictureObj as Dictionary<string, object>;
        object data, url;
        if (picture != null && picture.TryGetValue("data", out data) && data is Dictionary<string, object> d && d.TryGetValue("url", out url))
            return url as string;
        return null;
    }

    static List<object> DataList(object edge)
    {
        var dict = edge as Dictionary<string, object>;
        object data;
        if (dict != null && dict.TryGetValue("data", out data) && data is List<object>)
            return (List<object>)data;
        return new List<object>();
    }
}
