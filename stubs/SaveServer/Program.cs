// A plain stand-in for the game's save server (the one LoadFromWeb posts to): accounts and saves on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

public static class Program
{
    class Store
    {
        public Dictionary<string, string> accounts { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> saves { get; set; } = new Dictionary<string, string>();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string file = args.Length > 1 ? args[1]
            : Environment.GetEnvironmentVariable("SAVESERVER_FILE") ?? Path.Combine(AppContext.BaseDirectory, "saveserver.json");
        Store store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();

        string prefix = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("listening on " + prefix);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string reply;
            lock (store)
                reply = Answer(ParseForm(body), store, file);
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static Dictionary<string, string> ParseForm(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            string key = WebUtility.UrlDecode(kv[0]);
            if (!form.ContainsKey(key))
                form[key] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
        }
        return form;
    }

    static string Field(Dictionary<string, string> form, string key)
    {
        return form.TryGetValue(key, out string value) ? value : string.Empty;
    }

    static string Answer(Dictionary<string, string> form, Store store, string file)
    {
        string type = Field(form, "type"), email = Field(form, "email"), password = Field(form, "password");
        bool known = store.accounts.TryGetValue(email, out string stored);
        if (type == "login")
        {
            if (known)
                return stored == password ? "0" : "-2";
            store.accounts[email] = password;
            Save(store, file);
            return "0";
        }
        if (type != "set_gamedata" && type != "get_gamedata")
            return "-1";
        if (!known || stored != password)
            return "-2";
        if (type == "set_gamedata")
        {
            store.saves[email] = Field(form, "gamedata");
            Save(store, file);
            return "0";
        }
        string gamedata = store.saves.TryGetValue(email, out string saved) ? saved : string.Empty;
        var entry = new Dictionary<string, string>
        {
            ["email"] = email, ["gamedata"] = gamedata, ["analytics"] = string.Empty, ["time"] = "0", ["playername"] = string.Empty
        };
        string json = JsonSerializer.Serialize(new Dictionary<string, object> { ["data"] = new[] { entry } });
        return json.Replace(":", "!!!!!");
    }

    static void Save(Store store, string file)
    {
        File.WriteAllText(file, JsonSerializer.Serialize(store));
    }
}
