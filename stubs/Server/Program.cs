// Stand-in for the app's web API server, which is not to be had: the resources WebApiHelper asks
// for, served from seed.json and from what users do, which is kept in memory.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using QuaviTix.Server;

var app = Api.Build(args);
app.Run();

namespace QuaviTix.Server
{
    public static class Api
    {
        const int PageSize = 20;

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            var root = AppContext.BaseDirectory;
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "seed.json"))).AsObject();
            builder.Services.AddSingleton(data);
            var app = builder.Build();
            var captcha = new Captcha();
            var uploads = new Dictionary<string, byte[]>();
            var gate = new object();
            var api = app.MapGroup("/api");

            JsonArray List(string name) => data[name].AsArray();
            IEnumerable<JsonObject> Rows(string name) => List(name).Select(n => n.AsObject());
            string Str(JsonNode node, string name) => node[name]?.GetValue<object>()?.ToString();
            string Base(HttpRequest req) => $"{req.Scheme}://{req.Host}/api/";
            JsonNode Copy(JsonNode node) => JsonNode.Parse(node.ToJsonString());
            IResult Json(JsonNode node) => Results.Text(node?.ToJsonString() ?? "null", "application/json", Encoding.UTF8);
            IResult Refuse(string message) => Results.Json(new Dictionary<string, string> { ["Message"] = message }, statusCode: 400);
            int PageOf(HttpRequest req) => int.TryParse(req.Query["page"], out var p) && p > 0 ? p : 1;
            string ProjectOf(HttpRequest req) => string.IsNullOrEmpty(req.Query["projectId"]) ? null : (string)req.Query["projectId"];

            // One page of rows, and the paging the lists read beside them.
            (JsonArray Rows, JsonObject Page) Paged(IEnumerable<JsonNode> rows, int page)
            {
                var all = rows.ToList();
                var pageRows = new JsonArray(all.Skip((page - 1) * PageSize).Take(PageSize).Select(Copy).ToArray());
                return (pageRows, new JsonObject { ["Total"] = all.Count, ["PageSize"] = PageSize, ["PageCount"] = (all.Count + PageSize - 1) / PageSize, ["CurrentPage"] = page });
            }

            // The account whose nickname and password come in the request's basic credentials.
            JsonObject Account(HttpRequest req)
            {
                var header = (string)req.Headers.Authorization;
                if (header == null || !header.StartsWith("Basic "))
                    return null;
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(':', 2);
                return Rows("accounts").FirstOrDefault(a => Str(a, "nickname") == pair[0] && Str(a, "pwd") == pair[1]);
            }

            // Relative addresses in the seed point at this server.
            JsonNode Linked(JsonNode node, HttpRequest req, params string[] fields)
            {
                foreach (var field in fields)
                    if (!string.IsNullOrEmpty(Str(node, field)) && !Str(node, field).StartsWith("http"))
                        node[field] = Base(req) + Str(node, field);
                return node;
            }

            JsonNode Article(JsonObject row, HttpRequest req)
            {
                var article = Copy(row);
                foreach (var attach in article["Attachs"]?.AsArray() ?? new JsonArray())
                {
                    Linked(attach, req, "download_url");
                    var file = Path.Combine(root, "files", Path.GetFileName(Str(row["Attachs"].AsArray()[attach.GetElementIndex()], "download_url")));
                    attach["file_size"] = File.Exists(file) ? new FileInfo(file).Length : 0;
                }
                return article;
            }

            bool InProject(JsonObject row, HttpRequest req) => ProjectOf(req) == null || Str(row, "projectId") == ProjectOf(req);

            JsonNode AccountView(JsonObject account, HttpRequest req) => Linked(new JsonObject
            {
                ["nickname"] = Str(account, "nickname"), ["pwd"] = Str(account, "pwd"), ["name"] = Str(account, "name"),
                ["avatar"] = Str(account, "avatar"), ["photo_front"] = Str(account, "photo_front"), ["photo_back"] = Str(account, "photo_back"),
                ["phone"] = Str(account, "phone"), ["id_no"] = Str(account, "id_no"), ["activated"] = account["activated"].GetValue<bool>(),
                ["isbase"] = account["isbase"].GetValue<bool>(), ["projectId"] = Str(account, "projectId"), ["accountid"] = Str(account, "accountid"),
                ["sessionkey"] = Guid.NewGuid().ToString("N")
            }, req, "avatar", "photo_front", "photo_back");

            api.MapGet("/Captcha", () =>
            {
                var (key, code) = captcha.Create();
                return Json(new JsonObject { ["rand_key"] = key, ["ms"] = Convert.ToBase64String(Captcha.Png(code)) });
            });

            api.MapPost("/Login", async (HttpRequest req) =>
            {
                var form = await req.ReadFormAsync();
                if (!captcha.Check(form["Randkey"], form["Code"]))
                    return Refuse("验证码错误");
                lock (gate)
                {
                    var account = Rows("accounts").FirstOrDefault(a => Str(a, "nickname") == form["NickName"]);
                    if (account == null || Str(account, "pwd") != form["Pwd"])
                        return Refuse("用户名或密码错误");
                    return Json(AccountView(account, req));
                }
            });

            api.MapPost("/Register", async (HttpRequest req) =>
            {
                var body = (await JsonNode.ParseAsync(req.Body)).AsObject();
                if (!captcha.Check(Str(body, "randkey"), Str(body, "code")))
                    return Refuse("验证码错误");
                lock (gate)
                {
                    if (Rows("accounts").Any(a => Str(a, "nickname") == Str(body, "nickname")))
                        return Refuse("该昵称已被注册");
                    var account = new JsonObject
                    {
                        ["nickname"] = Str(body, "nickname"), ["pwd"] = Str(body, "pwd"), ["phone"] = Str(body, "phone"), ["name"] = "",
                        ["id_no"] = "", ["photo_front"] = "", ["photo_back"] = "", ["avatar"] = "", ["activated"] = false, ["isbase"] = false,
                        ["projectId"] = null, ["accountid"] = "u" + (List("accounts").Count + 1)
                    };
                    List("accounts").Add(account);
                    return Json(new JsonObject { ["nickname"] = Str(account, "nickname"), ["phone"] = Str(account, "phone"), ["pwd"] = Str(account, "pwd") });
                }
            });

            api.MapGet("/ExpropriationBase", (HttpRequest req) => Account(req) == null ? Results.Unauthorized()
                : Json(new JsonArray(Rows("projects").Select(p => (JsonNode)new JsonObject { ["id"] = Str(p, "_id"), ["title"] = Str(p, "title") }).ToArray())));

            api.MapPost("/ExpropriationBase", async (HttpRequest req) =>
            {
                var form = await req.ReadFormAsync();
                lock (gate)
                {
                    var account = Account(req);
                    if (account == null)
                        return Results.Unauthorized();
                    if (!Rows("projects").Any(p => Str(p, "_id") == form["ProjectId"]))
                        return Refuse("征收项目不存在");
                    account["projectId"] = (string)form["ProjectId"];
                    account["isbase"] = true;
                    return Results.Ok();
                }
            });

            api.MapGet("/Contents", (HttpRequest req) =>
            {
                lock (gate)
                {
                    var rows = Rows("articles").Where(a => a["channel"].AsArray().Any(c => (string)c == req.Query["channelId"]) && InProject(a, req))
                        .OrderByDescending(a => (long)a["release_date"]);
                    var (page, info) = Paged(rows, PageOf(req));
                    return Json(new JsonObject { ["Contents"] = page, ["Page"] = info });
                }
            });

            api.MapGet("/Content", (HttpRequest req) =>
            {
                lock (gate)
                {
                    var article = Rows("articles").FirstOrDefault(a => Str(a, "_id") == req.Query["id"]);
                    if (article == null)
                        return Refuse("内容不存在");
                    article["views"] = (int)article["views"] + 1;
                    return Json(Article(article, req));
                }
            });

            api.MapGet("/contentsearch", (HttpRequest req) =>
            {
                lock (gate)
                {
                    var keywords = (string)req.Query["keywords"] ?? "";
                    var result = new JsonObject { ["Channels"] = Copy(data["channels"]) };
                    if (req.Query["type"] == "2")
                    {
                        var projects = Rows("projects").Where(p => Str(p, "title").Contains(keywords)).Select(p => (JsonNode)new JsonObject
                        {
                            ["id"] = Str(p, "_id"), ["title"] = Str(p, "title"), ["decision_number"] = Str(p, "decision_number"), ["release_date"] = (long)p["release_date"],
                            ["branch_representative"] = Str(p, "branch_representative"), ["implement_representative"] = Str(p, "implement_representative")
                        });
                        (result["Projects"], result["Page"]) = Paged(projects, PageOf(req));
                    }
                    else
                        (result["Contents"], result["Page"]) = Paged(Rows("articles").Where(a => Str(a, "title").Contains(keywords)), PageOf(req));
                    return Json(result);
                }
            });

            api.MapGet("/Home", (HttpRequest req) =>
            {
                lock (gate)
                {
                    var projectId = ProjectOf(req) ?? Str(Rows("projects").First(), "_id");
                    var projects = Rows("projects").Select(p =>
                    {
                        var project = Copy(p);
                        project["id"] = Str(p, "_id");
                        project["current"] = Str(p, "_id") == projectId;
                        return project;
                    });
                    var contents = Rows("home").Where(h => Str(h, "projectId") == projectId).OrderByDescending(h => (long)h["release_date"]).Select(h =>
                    {
                        var item = Copy(h);
                        item["release_date"] = h["release_date"].ToString();
                        return item;
                    });
                    return Json(new JsonObject
                    {
                        ["Project"] = new JsonArray(projects.ToArray()), ["Contents"] = new JsonArray(contents.ToArray()), ["ChannelDicts"] = Copy(data["channels"]),
                        ["IsColl"] = Rows("colls").Any(c => Str(c, "projectId") == projectId), ["IsVote"] = Rows("votes").Any(v => Str(v, "projectId") == projectId)
                    });
                }
            });

            api.MapGet("/AdvertResource", (HttpRequest req) => Json(new JsonArray(Rows("banners").Select(b => Linked(Copy(b), req, "media_path")).ToArray())));

            // The project overview and the signing results list the same rows.
            IResult Projects(HttpRequest req)
            {
                var rows = Rows("projects").Select(p => { var project = Copy(p); project["id"] = Str(p, "_id"); return project; });
                var (page, info) = Paged(rows, PageOf(req));
                return Json(new JsonObject { ["Projects"] = page, ["Page"] = info });
            }

            api.MapGet("/Projects", (HttpRequest req) => Projects(req));

            api.MapGet("/Project", (HttpRequest req) =>
            {
                var project = Rows("projects").FirstOrDefault(p => Str(p, "_id") == req.Query["id"]);
                if (project == null)
                    return Refuse("项目不存在");
                return Json(new JsonObject
                {
                    ["ProjectInfo"] = Copy(project), ["LeaderDicts"] = Copy(data["leaders"]), ["BranchDicts"] = Copy(data["branches"]), ["Dicts"] = Copy(data["types"])
                });
            });

            api.MapGet("/ProjectSigns", (HttpRequest req) => Projects(req));

            api.MapGet("/HouseInfos", (HttpRequest req) =>
            {
                var (page, info) = Paged(Rows("houses").Where(h => InProject(h, req)).Select(h =>
                {
                    var house = Copy(h);
                    house.AsObject().Remove("buildings");
                    return Linked(house, req, "thumb_name");
                }), PageOf(req));
                return Json(new JsonObject { ["HouseInfos"] = page, ["Page"] = info });
            });

            api.MapGet("/HouseInfo", (HttpRequest req) =>
            {
                var house = Rows("houses").FirstOrDefault(h => Str(h, "id") == req.Query["id"]);
                if (house == null)
                    return Refuse("房源不存在");
                var buildings = house["buildings"].AsObject();
                var buildId = buildings.ContainsKey(req.Query["buildId"].ToString()) ? (string)req.Query["buildId"] : buildings.First().Key;
                var rooms = buildings[buildId]["rooms"].AsArray();
                var info = Linked(Copy(house), req, "room_thumb");
                info.AsObject().Remove("buildings");
                var attachs = new JsonArray((house["Attachs"]?.AsArray() ?? new JsonArray()).Select(a => Linked(Copy(a), req, "download_url")).ToArray());
                return Json(new JsonObject
                {
                    ["ProjectInfo"] = info,
                    ["HouseBuilding"] = new JsonArray(buildings.Select(b => (JsonNode)b.Key).ToArray()),
                    ["BuildDicts"] = new JsonObject(buildings.Select(b => KeyValuePair.Create(b.Key, (JsonNode)new JsonObject { ["unitcount"] = (int)b.Value["unitcount"], ["floorcount"] = (int)b.Value["floorcount"] }))),
                    ["Units"] = new JsonArray(rooms.Select(r => (JsonNode)new JsonObject { ["name"] = Str(r, "unit_no") }).ToArray()),
                    ["Rooms"] = Copy(rooms),
                    ["BuildId"] = buildId,
                    ["Attachs"] = attachs
                });
            });

            api.MapGet("/InteractionColls", (HttpRequest req) =>
            {
                lock (gate)
                {
                    var (page, info) = Paged(Rows("colls").Where(c => InProject(c, req)), PageOf(req));
                    return Json(new JsonObject { ["interactionColls"] = page, ["pageInfo"] = info });
                }
            });

            api.MapGet("/InteractionColl", (HttpRequest req) =>
            {
                lock (gate)
                {
                    var coll = Rows("colls").FirstOrDefault(c => Str(c, "id") == req.Query["id"]);
                    if (coll == null)
                        return Refuse("征集不存在");
                    coll["views"] = (int)coll["views"] + 1;
                    return Json(Copy(coll));
                }
            });

            api.MapPost("/InteractionColl/FeedBack", async (HttpRequest req) =>
            {
                var body = (await JsonNode.ParseAsync(req.Body)).AsObject();
                if (!captcha.Check(Str(body, "randKey"), Str(body, "code")))
                    return Refuse("验证码错误");
                lock (gate)
                {
                    if (!Rows("colls").Any(c => Str(c, "id") == req.Query["id"]))
                        return Refuse("征集不存在");
                    List("collfeedbacks").Add(new JsonObject
                    {
                        ["id"] = "cf" + (List("collfeedbacks").Count + 1), ["collId"] = (string)req.Query["id"], ["name"] = Str(body, "name"),
                        ["phone"] = Str(body, "phone"), ["body"] = Str(body, "body"), ["create_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                    });
                    return Results.Ok();
                }
            });

            api.MapGet("/InteractionCollFeedbacks", (HttpRequest req) =>
            {
                lock (gate)
                {
                    var rows = Rows("collfeedbacks").Where(f => Str(f, "collId") == req.Query["CollId"]).Reverse()
                        .Select(f => (JsonNode)new JsonObject { ["id"] = Str(f, "id"), ["name"] = Str(f, "name"), ["body"] = Str(f, "body"), ["create_date"] = (long)f["create_date"] });
                    var (page, info) = Paged(rows, PageOf(req));
                    return Json(new JsonObject { ["CollFeedbacks"] = page, ["Page"] = info });
                }
            });

            api.MapGet("/InteractionVotes", (HttpRequest req) =>
            {
                var (page, info) = Paged(Rows("votes").Where(v => InProject(v, req)).Select(v => Linked(Copy(v), req, "link_url")), PageOf(req));
                return Json(new JsonObject { ["Votes"] = page, ["Page"] = info });
            });

            api.MapGet("/survey/{id}", (string id) => Results.Text($"<html><body><h1>{id}</h1></body></html>", "text/html", Encoding.UTF8));

            // Routes of the signed-in account: basic credentials, else 401.
            RouteHandlerBuilder Mine(string pattern, string method, Func<JsonObject, HttpRequest, IFormCollection, IResult> handle) =>
                api.MapMethods(pattern, new[] { method }, async (HttpRequest req) =>
                {
                    var form = req.HasFormContentType ? await req.ReadFormAsync() : null;
                    lock (gate)
                    {
                        var account = Account(req);
                        return account == null ? Results.Unauthorized() : handle(account, req, form);
                    }
                });

            Mine("/SiteAccountSign", "GET", (account, req, form) => Json(new JsonObject { ["activated"] = account["activated"].GetValue<bool>() }));

            Mine("/Phone", "PUT", (account, req, form) =>
            {
                if (string.IsNullOrWhiteSpace(form?["Phone"]))
                    return Refuse("手机号不能为空");
                account["phone"] = (string)form["Phone"];
                return Results.Ok();
            });

            Mine("/UserAvatar", "PUT", (account, req, form) =>
            {
                account["avatar"] = (string)form?["ImageData"];
                return Results.Ok();
            });

            Mine("/Upload", "POST", (account, req, form) =>
            {
                var file = form?.Files["file"];
                if (file == null)
                    return Refuse("没有文件");
                var name = "upload-" + Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                using (var stream = new MemoryStream())
                {
                    file.CopyTo(stream);
                    uploads[name] = stream.ToArray();
                }
                return Json(new JsonObject
                {
                    ["_id"] = name, ["real_name"] = file.FileName, ["saved_name"] = name, ["file_size"] = file.Length, ["file_type"] = Path.GetExtension(file.FileName),
                    ["rand_key"] = name, ["picture_l"] = Base(req) + "files/" + name, ["status"] = true
                });
            });

            Mine("/BindCard", "POST", (account, req, form) =>
            {
                string Upload(string key) => key != null && uploads.ContainsKey(key) ? Base(req) + "files/" + key : null;
                if (!string.IsNullOrEmpty(form["Card"]))
                    account["id_no"] = (string)form["Card"];
                if (!string.IsNullOrEmpty(form["Name"]))
                    account["name"] = (string)form["Name"];
                account["photo_front"] = Upload(form["FrontKey"]) ?? Str(account, "photo_front");
                account["photo_back"] = Upload(form["BackKey"]) ?? Str(account, "photo_back");
                account["avatar"] = Upload(form["Avatar"]) ?? Str(account, "avatar");
                if (!string.IsNullOrEmpty(form["Card"]) || Upload(form["FrontKey"]) != null || Upload(form["BackKey"]) != null)
                    account["activated"] = false; // a new ID number or card photo is reviewed again
                return Results.Ok();
            });

            Mine("/PostFeedback", "POST", (account, req, form) =>
            {
                List("feedbacks").Add(new JsonObject
                {
                    ["id"] = "fb" + (List("feedbacks").Count + 1), ["nickname"] = Str(account, "nickname"), ["title"] = (string)form["Title"],
                    ["body"] = (string)form["Body"], ["create_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                });
                return Results.Ok();
            });

            Mine("/MyFeedbacks", "GET", (account, req, form) =>
            {
                var rows = Rows("feedbacks").Where(f => Str(f, "nickname") == Str(account, "nickname")).Reverse()
                    .Select(f => (JsonNode)new JsonObject { ["id"] = Str(f, "id"), ["title"] = Str(f, "title"), ["create_date"] = (long)f["create_date"] });
                var (page, info) = Paged(rows, PageOf(req));
                return Json(new JsonObject { ["Feedbacks"] = page, ["Page"] = info });
            });

            Mine("/MyFeedback", "GET", (account, req, form) =>
            {
                var feedback = Rows("feedbacks").FirstOrDefault(f => Str(f, "id") == req.Query["id"] && Str(f, "nickname") == Str(account, "nickname"));
                return feedback == null ? Refuse("反馈不存在") : Json(Copy(feedback));
            });

            Mine("/Comment", "POST", (account, req, form) =>
            {
                var article = Rows("articles").FirstOrDefault(a => Str(a, "_id") == form["CotentId"]);
                if (article == null)
                    return Refuse("内容不存在");
                List("comments").Add(new JsonObject
                {
                    ["id"] = "cm" + (List("comments").Count + 1), ["nickname"] = Str(account, "nickname"), ["body"] = (string)form["Comment"],
                    ["content_id"] = Str(article, "_id"), ["title"] = Str(article, "title"), ["channel"] = Copy(article["channel"]),
                    ["create_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                });
                return Results.Ok();
            });

            Mine("/MyComments", "GET", (account, req, form) =>
            {
                var (page, info) = Paged(Rows("comments").Where(c => Str(c, "nickname") == Str(account, "nickname")).Reverse(), PageOf(req));
                return Json(new JsonObject { ["Comments"] = page, ["Page"] = info, ["ChannelDicts"] = Copy(data["channels"]) });
            });

            Mine("/MyComment", "GET", (account, req, form) =>
            {
                var comment = Rows("comments").FirstOrDefault(c => Str(c, "id") == req.Query["id"] && Str(c, "nickname") == Str(account, "nickname"));
                if (comment == null)
                    return Refuse("评论不存在");
                var detail = Copy(comment);
                detail["_id"] = Str(comment, "id");
                detail["content"] = new JsonObject { ["id"] = Str(comment, "content_id"), ["title"] = Str(comment, "title") };
                return Json(detail);
            });

            api.MapGet("/files/{name}", (string name) =>
            {
                lock (gate)
                    if (uploads.TryGetValue(name, out var bytes))
                        return Results.Bytes(bytes, "application/octet-stream");
                var path = Path.Combine(root, "files", Path.GetFileName(name));
                return File.Exists(path) ? Results.File(path, "application/octet-stream") : Results.NotFound();
            });

            api.MapGet("/Version", () => Json(JsonNode.Parse(File.ReadAllText(Path.Combine(root, "version.json")))));

            api.MapGet("/Download", () => Results.Text("QuaviTix installer", "application/octet-stream"));

            return app;
        }
    }
}
