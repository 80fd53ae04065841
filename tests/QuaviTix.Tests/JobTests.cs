/*
 * Runs each job of the app end to end through Phone: a test sends text commands such as type, tap,
 * swipe, pick, pull, end, answer, back and wait through Do, then asserts on the screen text Do
 * returns, mostly by the app's Chinese labels. The login and register tests start from a bare
 * Phone, while the others are given an account name and go straight to the app's screens. To check
 * what survives a restart, a test builds a new App through Handset.Loop.Invoke. Some tests read or
 * set fields of an account record through Account, and a field set there shows up in the app after
 * a refresh.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;
using global::Phone;
using static QuaviTix.Tests.Phone;

namespace QuaviTix.Tests
{
    /// <summary>Each job of the app, run as a resident runs it.</summary>
    public class JobTests
    {
        [Fact]
        public void LogInShowsTheMainTabsAndAStoredAccountStartsThere()
        {
            using (var phone = new Phone())
            {
                // The third field takes whatever Captcha() returns at this moment; the refusal
                // test shows that a different four-digit value is rejected.
                phone.Do("type 1 zhangsan");
                phone.Do("type 2 123456");
                phone.Do("type 3 " + Captcha());
                phone.Do("tap 5");
                Assert.Contains("*首页", phone.Do("wait 首页"));
                Assert.Contains("示例路东段旧城改造项目", phone.Do("wait 示例路东段旧城改造项目"));
                // Building a new App on Handset.Loop acts as a fresh start; only a kept account
                // can bring it back to 首页 without the fields being typed again.
                Handset.Loop.Invoke(() => new App());
                Assert.Contains("*首页", phone.Do("wait 首页"));
            }
        }

        [Fact]
        public void LogInRefusesAnEmptyFieldAndAWrongCode()
        {
            using (var phone = new Phone())
            {
                phone.Do("type 1 zhangsan");
                // The refusal shows in the text the tap itself returns, with no wait, and carries
                // no Server: prefix, unlike the wrong-code refusal below.
                Assert.Contains("toast: 请将信息输入完整", phone.Do("tap 5"));
                phone.Do("type 2 123456");
                // The captcha plus one, wrapped at 10000 and padded to four digits, always differs
                // from the right value and keeps its form: 0042 gives 0043, 9999 gives 0000.
                phone.Do("type 3 " + ((int.Parse(Captcha()) + 1) % 10000).ToString("D4"));
                phone.Do("tap 5");
                // The wrong code is refused with a toast beginning Server:, and the login screen
                // must still be showing.
                Assert.Contains("toast: Server:验证码错误", phone.Do("wait Server:"));
                Assert.Contains("登录", phone.Do("show"));
            }
        }

        [Fact]
        public void RegisterChecksTheFormThenChoosesTheProject()
        {
            using (var phone = new Phone())
            {
                // The form text returned here is kept and used for each later tap, so the test
                // relies on the form's numbering staying the same while it is filled in.
                var screen = phone.Do("tap 6");
                Assert.Contains("toast: 查看用户协议", phone.Do("tap " + N(screen, "《用户协议》")));
                Assert.Contains("toast: 查看隐私政策", phone.Do("tap " + N(screen, "《隐私政策》")));
                phone.Do("type 1 wangwu");
                phone.Do("type 2 13900000009");
                phone.Do("type 3 abc123");
                // The fourth field gets abc124 while the third has abc123, which the register tap
                // must reject once the agreement box is ticked.
                phone.Do("type 4 abc124");
                phone.Do("type 5 " + Captcha());
                // With every field filled, the missing agreement is the first thing the register
                // tap refuses; the ▸ tap then ticks the box, shown as [x].
                Assert.Contains("toast: 需要先同意相关用户协议及隐私政策", phone.Do("tap " + N(screen, "button: 注册")));
                Assert.Contains("[x]", phone.Do("tap " + N(screen, "▸")));
                Assert.Contains("toast: 密码前后输入不一致", phone.Do("tap " + N(screen, "button: 注册")));
                phone.Do("type 4 abc123");
                // zhangsan is an existing account in the other tests, so this attempt must come
                // back from the server as a taken nickname; Captcha() is typed afresh before each
                // submit.
                phone.Do("type 1 zhangsan");
                phone.Do("type 5 " + Captcha());
                phone.Do("tap " + N(screen, "button: 注册"));
                Assert.Contains("toast: Server:该昵称已被注册", phone.Do("wait Server:"));
                phone.Do("type 1 wangwu");
                phone.Do("type 5 " + Captcha());
                phone.Do("tap " + N(screen, "button: 注册"));
                // Registering with the free name wangwu leads to the project picker, found by its
                // 示例河片区 entry; saving before a pick is refused with 请选择征收项目.
                screen = phone.Do("wait 示例河片区");
                Assert.Contains("picker 征收项目", screen);
                Assert.Contains("toast: 请选择征收项目", phone.Do("tap " + N(screen, "保存")));
                // Picking entry 1 and saving lands on 首页, which then shows the 河畔家园 update of the
                // chosen project.
                phone.Do("pick " + N(screen, "picker") + " 1");
                phone.Do("tap " + N(screen, "保存"));
                Assert.Contains("*首页", phone.Do("wait *首页"));
                Assert.Contains("河畔家园房源公布", phone.Do("wait 河畔家园"));
            }
        }

        [Fact]
        public void HomeToolbarChoosesAnotherProjectAndHomeReloads()
        {
            using (var phone = new Phone("zhangsan"))
            {
                // The 征收基地 toolbar item opens the same project picker as registering does, and
                // saving entry 1 makes home reload with that project's updates.
                var screen = phone.Do("tap " + N(phone.Do("show"), "toolbar: 征收基地"));
                screen = phone.Do("wait 示例河片区");
                phone.Do("pick " + N(screen, "picker") + " 1");
                phone.Do("tap " + N(screen, "保存"));
                screen = phone.Do("wait 河畔家园房源公布");
                Assert.Contains("*首页", screen);
                Assert.Contains("河畔家园房源公布", screen);
            }
        }

        [Fact]
        public void HomeSwitchesProjectAndOpensEachKindOfUpdate()
        {
            using (var phone = new Phone("zhangsan"))
            {
                // Home holds two carousels: the channel grid at page 1 of 4 and the project
                // carousel at page 1 of 2.
                var screen = phone.Do("show");
                Assert.Contains("补偿方案", screen);
                Assert.Contains("carousel 1/4", screen);
                // Swiping the project carousel to page 1 changes the project: the 河畔家园 updates
                // replace those of 滨河安置小区, as the DoesNotContain check shows.
                screen = phone.Do("swipe " + N(screen, "carousel 1/2") + " 1");
                screen = phone.Do("wait 河畔家园房源公布");
                Assert.Contains("示例河片区棚户区改造项目", screen);
                Assert.DoesNotContain("滨河安置小区房源公布", screen);
                screen = phone.Do("tap " + N(screen, "示例河片区棚户区改造项目"));
                Assert.Contains("棚户区改造", phone.Do("wait 棚户区改造"));
                phone.Do("back");
                // After each back the screen is read anew with show, so every tap is looked up in
                // the current text rather than in a screen from before the article opened.
                screen = phone.Do("tap " + N(phone.Do("show"), "河畔家园房源公布"));
                Assert.Contains("河畔家园共一栋", phone.Do("wait 河畔家园共一栋"));
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "示例河片区房屋征收公告"));
                Assert.Contains("访问次数", phone.Do("wait 访问次数"));
                phone.Do("back");
                // Swiping the project carousel back to page 0 restores the first project, whose
                // 滨河安置小区 update the next wait looks for.
                screen = phone.Do("swipe " + N(phone.Do("show"), "carousel 2/2") + " 0");
                screen = phone.Do("tap " + N(phone.Do("wait 滨河安置小区房源公布"), "示例路东段旧城改造项目概况"));
                Assert.Contains("王建国", phone.Do("wait 王建国"));
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "示例路东段补偿方案征求意见 |"));
                Assert.Contains("请对补偿方案提出意见", phone.Do("wait 请对补偿方案提出意见"));
            }
        }

        [Fact]
        public void ChannelListPagesRefreshesAndShowsBanners()
        {
            using (var phone = new Phone("zhangsan"))
            {
                // Page 1 of the channel carousel holds 征收动态; its list opens down to 第7号 with a
                // two-page banner carousel, and 第6号 is not yet shown.
                var screen = phone.Do("swipe " + N(phone.Do("show"), "carousel 1/4") + " 1");
                phone.Do("tap " + N(screen, "征收动态"));
                screen = phone.Do("wait 第7号");
                Assert.Contains("carousel 1/2", screen);
                Assert.DoesNotContain("第6号", screen);
                screen = phone.Do("end " + N(screen, "list"));
                Assert.Contains("第1号", phone.Do("wait 第1号"));
                // A second end after the last item has arrived must not append the last page
                // again: Single fails if 第1号 appears twice.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(phone.Do("end " + N(screen, "list")), "第1号"));
                // After the pull, show is polled up to 50 times while 第6号, which the first page
                // does not hold, is still on screen, then the first page must be back.
                screen = phone.Do("pull " + N(screen, "list"));
                for (var i = 0; i < 50 && screen.Contains("第6号"); i++)
                    screen = phone.Do("show");
                Assert.Contains("第7号", screen);
                Assert.DoesNotContain("第6号", screen);
                // 第25号 opens an article whose body is its title followed by 的正文.
                screen = phone.Do("tap " + N(screen, "第25号"));
                Assert.Contains("第25号的正文", phone.Do("wait 正文"));
            }
        }

        [Fact]
        public void GatedChannelOffersAnUnboundResidentTheBinding()
        {
            // lisi's profile shows 未绑定 in the profile test, so the gated 补偿结果 channel offers the
            // binding instead of its results, and answer 0 leads to 我的设置.
            using (var phone = new Phone("lisi"))
            {
                var screen = phone.Do("swipe " + N(phone.Do("show"), "carousel 1/4") + " 1");
                screen = phone.Do("tap " + N(screen, "补偿结果"));
                Assert.Contains("需要去绑定身份证吗", screen);
                Assert.DoesNotContain("第一批补偿结果公示", screen);
                Assert.Contains("我的设置", phone.Do("answer 0"));
            }
        }

        [Fact]
        public void ChannelTabsListTheirSubChannelsAndOpenTheArticle()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap " + N(phone.Do("show"), "政策法规"));
                Assert.Contains("省级房屋征收政策汇编", phone.Do("wait 省级房屋征收政策汇编"));
                // Switching to the 政策解读 sub-channel must replace the list, so the first
                // sub-channel's 省级房屋征收政策汇编 is gone.
                screen = phone.Do("tap " + N(screen, "政策解读"));
                screen = phone.Do("wait 补偿方案政策解读");
                Assert.DoesNotContain("省级房屋征收政策汇编", screen);
                phone.Do("tap " + N(screen, "补偿方案政策解读"));
                Assert.Contains("补偿方案政策解读的正文", phone.Do("wait 正文"));
                phone.Do("back");
                Thread.Sleep(3000); // Home takes a second channel tap only after more than 2 s.
                // Two backs lead from the article to home, and 公示公告 is looked up in the text the
                // second back returns.
                screen = phone.Do("tap " + N(phone.Do("back"), "公示公告"));
                var list = N(phone.Do("wait 第25号"), "list");
                // The end is reached a second time while the next page is still on its way.
                Handset.Loop.Invoke(() => Handset.Screen.Command("end " + list) + Handset.Screen.Command("end " + list));
                phone.Do("wait 第1号");
                // Single fails if the end sent during loading had the same page appended twice.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(phone.Do("show"), "第1号"));
            }
        }

        [Fact]
        public void ArticleOpensItsPdfDownloadsOtherFilesAndTakesAComment()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap " + N(phone.Do("show"), "国有土地上房屋征收与补偿条例"));
                screen = phone.Do("wait 访问次数");
                Assert.Contains("国有土地上房屋征收与补偿条例的正文", screen);
                screen = phone.Do("tap " + N(screen, "toolbar: 附件"));
                // form.doc is downloaded with a 文件下载成功 toast, while plan.pdf opens in the PDF
                // viewer; the 附件 toolbar item is tapped again before each pick.
                phone.Do("tap " + N(screen, "form.doc"));
                Assert.Contains("toast: 文件下载成功", phone.Do("wait 文件下载成功"));
                screen = phone.Do("tap " + N(phone.Do("show"), "toolbar: 附件"));
                phone.Do("tap " + N(screen, "plan.pdf"));
                // The viewer's screen line reports the stream's length and first bytes; the test
                // expects 591 bytes beginning %PDF.
                Assert.Contains("pdf: 591 bytes, starts %PDF", phone.Do("wait pdf: 591"));
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "toolbar: 评论"));
                // An empty comment is refused; a typed one is submitted and the app returns to the
                // article with 提交成功.
                Assert.Contains("toast: 请输入内容", phone.Do("tap " + N(screen, "toolbar: 提交")));
                phone.Do("type " + N(screen, "editor") + " 补偿标准是否包含装修");
                phone.Do("tap " + N(screen, "toolbar: 提交"));
                Assert.Contains("toast: 提交成功", phone.Do("wait 访问次数"));
            }
            // A second Phone for the same account repeats the way to the attachments, then cuts
            // the network before plan.pdf is tapped.
            using (var phone = new Phone("zhangsan"))
            {
                phone.Do("tap " + N(phone.Do("show"), "国有土地上房屋征收与补偿条例"));
                var screen = phone.Do("tap " + N(phone.Do("wait 访问次数"), "toolbar: 附件"));
                phone.Dispose(); // the network is down
                phone.Do("tap " + N(screen, "plan.pdf"));
                Assert.Contains("toast: 文件下载失败", screen = phone.Do("wait 文件下载失败"));
                // A failed download must not leave the (loading) marker behind: show is polled up
                // to 50 times and the last screen must be free of it.
                for (var i = 0; i < 50 && screen.Contains("(loading)"); i++)
                    screen = phone.Do("show");
                Assert.DoesNotContain("(loading)", screen);
            }
        }

        [Fact]
        public void ProjectOverviewListsProjectsAndPlansAndOpensAProject()
        {
            using (var phone = new Phone("zhangsan"))
            {
                phone.Do("tap " + N(phone.Do("show"), "项目概况"));
                var screen = phone.Do("wait 示例河片区棚户区改造项目");
                Assert.Contains("示例路东段旧城改造项目", screen);
                // The pull on the pull-to-refresh content comes before the 规划与计划 tab is tapped;
                // that tab lists plans such as 2027年旧城改造计划.
                screen = phone.Do("pull " + N(screen, "pull to refresh"));
                phone.Do("tap " + N(screen, "规划与计划"));
                Assert.Contains("2027年旧城改造计划", phone.Do("wait 2027年旧城改造计划"));
                screen = phone.Do("tap " + N(phone.Do("show"), "项目概况"));
                phone.Do("tap " + N(screen, "示例河片区棚户区改造项目"));
                // The project detail must give type, implementing unit and leader lines.
                screen = phone.Do("wait 李明");
                Assert.Contains("项目类型：棚户区改造", screen);
                Assert.Contains("实施单位：示例河片区指挥部", screen);
                Assert.Contains("负责人：李明", screen);
            }
        }

        [Fact]
        public void SigningResultsListProjectsAndOpenOne()
        {
            using (var phone = new Phone("zhangsan"))
            {
                // 签约结果 is on page 2 of the channel carousel; its rows show each project's signing
                // progress, and the 26.7% row opens a project led by 李明.
                phone.Do("tap " + N(phone.Do("swipe " + N(phone.Do("show"), "carousel 1/4") + " 2"), "签约结果"));
                var screen = phone.Do("wait 签约进度");
                Assert.Contains("签约进度：65.6%", screen);
                phone.Do("tap " + N(screen, "签约进度：26.7%"));
                Assert.Contains("负责人：李明", phone.Do("wait 李明"));
            }
        }

        [Fact]
        public void HousingSourcesListHousesAndRentalsAndOpenAHouse()
        {
            using (var phone = new Phone("zhangsan"))
            {
                phone.Do("tap " + N(phone.Do("swipe " + N(phone.Do("show"), "carousel 1/4") + " 2"), "房源信息"));
                var screen = phone.Do("wait 滨河安置小区");
                // The 社会租赁出售房源信息 tab switches to rental listings, and the 房源信息 tab switches back
                // before a house is opened.
                phone.Do("tap " + N(screen, "社会租赁出售房源信息"));
                Assert.Contains("滨河小区社会租赁房源", phone.Do("wait 滨河小区社会租赁房源"));
                screen = phone.Do("tap " + N(phone.Do("show"), "房源信息"));
                phone.Do("tap " + N(screen, "滨河安置小区 |"));
                Assert.Contains("示例路以北", phone.Do("wait 示例路以北"));
            }
        }

        [Fact]
        public void HouseDetailShowsPhotosBuildingsAndRooms()
        {
            using (var phone = new Phone("zhangsan"))
            {
                phone.Do("tap " + N(phone.Do("show"), "滨河安置小区房源公布"));
                var screen = phone.Do("wait 示例路以北");
                Assert.Contains("学校", phone.Do("tap " + N(screen, "周边配套")));
                screen = phone.Do("tap " + N(phone.Do("show"), "房型示意"));
                // room-a.jpg opens the photo browser, whose screen lists each photo's address and
                // title, such as files/room-b.jpg with A户型.
                screen = phone.Do("tap " + N(screen, "room-a.jpg"));
                Assert.Contains("files/room-a.jpg", screen);
                Assert.Contains("files/room-b.jpg A户型", screen);
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "选房结果"));
                Assert.Contains("1单元", screen);
                // Room 201 of building 1 shows two buyers joined by a comma and its area of 89.5
                // square metres; answer 0 follows before the building is changed.
                screen = phone.Do("tap " + N(screen, "201"));
                Assert.Contains("选房人：赵六,赵七", screen);
                Assert.Contains("房屋面积：89.5平方米", screen);
                phone.Do("answer 0");
                // Choosing 2栋 in the building selector must replace the rooms: 201 goes and 301,
                // chosen by 钱八, appears.
                screen = phone.Do("tap " + N(phone.Do("show"), "1栋"));
                phone.Do("tap " + N(screen, "2栋"));
                screen = phone.Do("wait 301");
                Assert.DoesNotContain("201", screen);
                Assert.Contains("选房人：钱八", phone.Do("tap " + N(screen, "301")));
            }
        }

        [Fact]
        public void OpinionCollectionTakesAnOpinionWithTheCaptchaAndListsThemMasked()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("swipe " + N(phone.Do("show"), "carousel 1/4") + " 1");
                phone.Do("tap " + N(screen, "民意征集"));
                phone.Do("tap " + N(phone.Do("wait 安置房户型意见征集"), "示例路东段补偿方案征求意见"));
                screen = phone.Do("wait 请对补偿方案提出意见");
                // The submit is refused until both the opinion and the captcha are typed.
                Assert.Contains("toast: 请将内容及验证码输入完整", phone.Do("tap " + N(screen, "提交")));
                phone.Do("type " + N(screen, "editor") + " 希望增加过渡费");
                phone.Do("type " + N(screen, "(请输入验证码)") + " " + Captcha());
                phone.Do("tap " + N(screen, "提交"));
                Assert.Contains("toast: 提交成功", phone.Do("wait 提交成功"));
                // The 网友留言 list shows each name masked after its first character, such as 张** and
                // 王**.
                phone.Do("tap " + N(screen, "toolbar: 网友留言"));
                screen = phone.Do("wait 希望增加过渡费");
                Assert.Contains("张**", screen);
                Assert.Contains("王**", screen);
            }
        }

        [Fact]
        public void SurveyOpensItsSignedLinkAndWarnsWithoutOne()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("swipe " + N(phone.Do("show"), "carousel 1/4") + " 3");
                phone.Do("tap " + N(screen, "在线调查"));
                screen = phone.Do("wait 过渡方式调查");
                // A survey without an external link answers with the 未获取到外链信息 alert, and answer 0
                // follows before the other survey is tapped.
                Assert.Contains("未获取到外链信息", phone.Do("tap " + N(screen, "过渡方式调查")));
                phone.Do("answer 0");
                screen = phone.Do("tap " + N(screen, "安置意向调查"));
                // The other survey opens a web view at an address signed for account u1; the
                // pattern checks only its shape, a numeric timestamp and a 32-digit lower-case hex
                // auth, without recomputing it.
                Assert.Matches(@"web: http://127\.0\.0\.1:\d+/api/survey/v1\?account_id=u1&timestamp=\d+&auth=[0-9a-f]{32}", screen);
            }
        }

        [Fact]
        public void SearchFindsArticlesWithChannelsAndProjects()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap 4");
                // An empty keyword is refused with 请输入关键字.
                Assert.Contains("toast: 请输入关键字", phone.Do("tap " + N(screen, "搜索")));
                phone.Do("type " + N(screen, "search:") + " 补偿方案");
                phone.Do("tap " + N(screen, "搜索"));
                // Results show each article's channel too, so 政策解读 appears beside 补偿方案政策解读.
                screen = phone.Do("wait 示例路东段房屋征收补偿方案");
                Assert.Contains("补偿方案政策解读", screen);
                Assert.Contains("政策解读", screen);
                phone.Do("type " + N(screen, "search:") + " 房屋征收");
                phone.Do("tap " + N(screen, "搜索"));
                // The 房屋征收 results need an end on the list before 示例河片区房屋征收公告 shows.
                phone.Do("end " + N(phone.Do("wait 第20号"), "list"));
                phone.Do("wait 示例河片区房屋征收公告");
                phone.Do("type " + N(screen, "search:") + " 须知");
                phone.Do("tap " + N(screen, "搜索"));
                screen = phone.Do("wait 不动产权证办理须知");
                Assert.Contains("不动产权证办理须知", screen);
                // A new keyword replaces the earlier results, so nothing with 房屋征收 may remain
                // after searching 须知.
                Assert.DoesNotContain("房屋征收", screen);
                phone.Do("type " + N(screen, "search:") + " 找不到的词");
                phone.Do("tap " + N(screen, "search:"));
                Assert.Contains("暂时没有数据", phone.Do("wait 暂时没有数据"));
                // Picking entry 1 of the 类别 picker switches the search to projects, and the found
                // project opens its detail led by 李明.
                phone.Do("pick " + N(screen, "picker 类别") + " 1");
                phone.Do("type " + N(screen, "search:") + " 示例河");
                screen = phone.Do("tap " + N(screen, "search:"));
                phone.Do("tap " + N(phone.Do("wait 示府征"), "示例河片区棚户区改造项目"));
                Assert.Contains("负责人：李明", phone.Do("wait 李明"));
            }
        }

        [Fact]
        public void NoticesTabListsThreeChannelsAndPages()
        {
            using (var phone = new Phone("zhangsan"))
            {
                // The notices tab opens on a first page that reaches 第25号 but not 第5号; end brings
                // the rest down to 第1号.
                phone.Do("tap 2");
                var screen = phone.Do("wait 第25号");
                Assert.DoesNotContain("第5号", screen);
                phone.Do("end " + N(screen, "list"));
                Assert.Contains("第1号", screen = phone.Do("wait 第1号"));
                phone.Do("tap " + N(screen, "第1号"));
                phone.Do("wait 正文");
                // Back from an article, show is polled up to 50 times until 第1号 is gone, and the
                // list must then hold 第6号 again.
                screen = phone.Do("back");
                for (var i = 0; i < 50 && screen.Contains("第1号"); i++)
                    screen = phone.Do("show");
                Assert.DoesNotContain("第1号", screen);
                Assert.Contains("第6号", screen);
                // The other two channels, 评估公告 and 补偿公告, are tapped from the same screen text; the
                // second opens its article body.
                phone.Do("tap " + N(screen, "评估公告"));
                Assert.Contains("示例路东段房屋评估结果公告", phone.Do("wait 示例路东段房屋评估结果公告"));
                phone.Do("tap " + N(screen, "补偿公告"));
                phone.Do("tap " + N(phone.Do("wait 示例路东段补偿结果公告"), "示例路东段补偿结果公告"));
                Assert.Contains("示例路东段补偿结果公告的正文", phone.Do("wait 正文"));
            }
        }

        [Fact]
        public void HousingTabListsHousesAndOpensOne()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap 3");
                phone.Do("tap " + N(screen, "滨河安置小区 |"));
                Assert.Contains("示例路以北", phone.Do("wait 示例路以北"));
            }
        }

        [Fact]
        public void ProfileShowsTheAccountAndRefreshesTheBindStatus()
        {
            using (var phone = new Phone("lisi"))
            {
                // The profile must show lisi's name, phone, 未绑定 status and the version 1.0.
                var screen = phone.Do("tap 5");
                Assert.Contains("lisi", screen);
                Assert.Contains("13800000002", screen);
                Assert.Contains("未绑定", screen);
                Assert.Contains("1.0", screen);
                // Setting activated on lisi's record and pulling the profile must turn 未绑定 into
                // 已绑定, so the status is fetched again on refresh.
                phone.Account("lisi")["activated"] = true;
                phone.Do("pull " + N(screen, "pull to refresh"));
                Assert.Contains("已绑定", phone.Do("wait 已绑定"));
            }
        }

        [Fact]
        public void ChangePhoneStoresItOnTheServerAndInTheAccount()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap " + N(phone.Do("tap 5"), "手机号码"));
                Assert.Contains("13800000001", screen);
                phone.Do("tap " + N(screen, "(image)"));
                // An empty editor is refused with 请输入内容 when 完成 is tapped.
                Assert.Contains("toast: 请输入内容", phone.Do("tap " + N(screen, "toolbar: 完成")));
                phone.Do("type " + N(screen, "editor") + " 13911112222");
                phone.Do("tap " + N(screen, "toolbar: 完成"));
                screen = phone.Do("wait 我的");
                Assert.Contains("toast: 保存成功", screen);
                Assert.Contains("13911112222", screen);
                // The new number must be in three places: the server's record,
                // Global.SelectedAccount, and the first SiteAccount row of the local database.
                Assert.Equal("13911112222", (string)phone.Account("zhangsan")["phone"]);
                Assert.Equal("13911112222", Global.SelectedAccount.phone);
                Assert.Equal("13911112222", Global.db.Table<Models.SiteAccount>().First().phone);
            }
        }

        [Fact]
        public void BindingTheIdUploadsThePhotosAndPutsTheAccountUnderReview()
        {
            // Card reads the number in square brackets after a card label, such as 12 from 身份证正面
            // [12], to tap that card's picture.
            string Card(string screen, string side) => System.Text.RegularExpressions.Regex.Match(screen, side + @"\s*\[(\d+)\]").Groups[1].Value;
            var photo = Path.GetTempFileName();
            // A seven-byte temporary file is what the photo command later hands to the app.
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap " + N(phone.Do("tap 5"), "身份绑定"));
                phone.Do("type " + N(screen, "请输入姓名") + " 张三丰");
                // zhangsan saves with only the name typed; the record takes the new name, and the
                // gated 补偿结果 channel then lists its results.
                phone.Do("tap " + N(screen, "保存"));
                Assert.Contains("toast: 保存成功", phone.Do("wait toast: 保存"));
                Assert.Equal("张三丰", (string)phone.Account("zhangsan")["name"]);
                screen = phone.Do("tap 1");
                phone.Do("tap " + N(phone.Do("swipe " + N(screen, "carousel 1/4") + " 1"), "补偿结果"));
                Assert.Contains("第一批补偿结果公示", phone.Do("wait 第一批补偿结果公示"));
            }
            using (var phone = new Phone("lisi"))
            {
                var screen = phone.Do("tap " + N(phone.Do("tap 5"), "身份绑定"));
                Assert.Contains("我的设置", screen);
                phone.Do("type " + N(screen, "请输入姓名") + " 李四");
                // lisi's save checks in order: name and ID number complete, then ID photos
                // uploaded.
                Assert.Contains("toast: 请确认姓名及身份证号是否输入完整", phone.Do("tap " + N(screen, "保存")));
                phone.Do("type " + N(screen, "绑定身份证") + " 110101199202021234");
                Assert.Contains("toast: 身份证照片未上传", phone.Do("tap " + N(screen, "保存")));
                // Tapping the front card offers 从相册选择; answer 0 gives 相机不可用！, while answer 1 after
                // the photo command takes the file.
                Assert.Contains("从相册选择", phone.Do("tap " + Card(screen, "身份证正面")));
                Assert.Contains("toast: 相机不可用！", phone.Do("answer 0"));
                phone.Do("photo " + photo);
                Thread.Sleep(4000);
                phone.Do("tap " + Card(screen, "身份证正面"));
                phone.Do("answer 1");
                phone.Do("wait upload-");
                Thread.Sleep(4000);
                phone.Do("tap " + Card(screen, "身份证背面"));
                phone.Do("answer 1");
                // Before saving, show is polled every 100 ms, up to 50 times, until two
                // /api/files/upload- addresses are on screen, one per card.
                for (var i = 0; i < 50 && System.Text.RegularExpressions.Regex.Matches(phone.Do("show"), "/api/files/upload-").Count < 2; i++)
                    Thread.Sleep(100);
                phone.Do("tap " + N(screen, "保存"));
                Assert.Contains("toast: 保存成功，请等待相关人员审核", phone.Do("wait 审核"));
                // The record must hold the ID number, the name and an http address for the back
                // photo, and the gated channel then says the identity is under review.
                var account = phone.Account("lisi");
                Assert.Equal("110101199202021234", (string)account["id_no"]);
                Assert.Equal("李四", (string)account["name"]);
                Assert.StartsWith("http", (string)account["photo_back"]);
                screen = phone.Do("tap 1");
                phone.Do("tap " + N(phone.Do("swipe " + N(screen, "carousel 1/4") + " 1"), "补偿结果"));
                Assert.Contains("您的身份信息正在审核", phone.Do("wait 审核"));
            }
        }

        [Fact]
        public void MyFeedbackListsRepliesAndCommentsAndTakesANewFeedback()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap " + N(phone.Do("tap 5"), "我的互动"));
                screen = phone.Do("wait 补偿款何时发放");
                // An empty feedback is refused with 请输入内容.
                Assert.Contains("toast: 请输入内容", phone.Do("tap " + N(phone.Do("tap " + N(screen, "toolbar: 反馈")), "toolbar: 提交")));
                phone.Do("type " + N(phone.Do("show"), "editor") + " 过渡期的租房补贴标准是多少，怎样申领");
                phone.Do("tap " + N(phone.Do("show"), "toolbar: 提交"));
                Assert.Contains("toast: 提交成功", phone.Do("wait 补偿款何时发放"));
                // The pull must bring in the new feedback, and tapping the older 补偿款何时发放 shows its
                // reply from 征收办.
                phone.Do("pull " + N(phone.Do("show"), "list"));
                screen = phone.Do("wait 过渡期的租房补贴标准是多少，怎");
                phone.Do("tap " + N(screen, "补偿款何时发放"));
                screen = phone.Do("wait 签约后30日内发放");
                Assert.Contains("征收办", screen);
            }
        }

        [Fact]
        public void MyCommentOpensItsArticle()
        {
            using (var phone = new Phone("zhangsan"))
            {
                phone.Do("tap " + N(phone.Do("show"), "国有土地上房屋征收与补偿条例"));
                var screen = phone.Do("tap " + N(phone.Do("wait 访问次数"), "toolbar: 评论"));
                phone.Do("type " + N(screen, "editor") + " 补偿标准是否包含装修");
                phone.Do("tap " + N(screen, "toolbar: 提交"));
                phone.Do("wait 访问次数");
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("tap 5"), "我的互动"));
                // The comment made above is listed under 我的评论 by its article's title; tapping it
                // shows the comment, and tapping the title there opens the article body.
                screen = phone.Do("tap " + N(screen, "我的评论"));
                phone.Do("tap " + N(phone.Do("wait 国有土地"), "国有土地上房屋征收与补偿条例"));
                screen = phone.Do("wait 补偿标准是否包含装修");
                phone.Do("tap " + N(screen, "国有土地上房屋征收与补偿条例"));
                Assert.Contains("国有土地上房屋征收与补偿条例的正文", phone.Do("wait 正文"));
            }
        }

        [Fact]
        public void UpdateCheckOffersANewerVersionAndOtherwiseSaysItIsLatest()
        {
            using (var phone = new Phone("zhangsan"))
            {
                var screen = phone.Do("tap 5");
                phone.Do("tap " + N(screen, "版本更新"));
                Assert.Contains("发现新版本", phone.Do("wait 发现新版本"));
                // The first check finds a newer version, and answer 0 opens the download address.
                Assert.Matches(@"open: http://127\.0\.0\.1:\d+/api/Download", phone.Do("answer 0"));
                // version.json in the test's base directory decides the check: one naming 1.0, the
                // version the profile shows, makes it report 已是最新版本.
                var version = Path.Combine(AppContext.BaseDirectory, "version.json");
                var newer = File.ReadAllText(version);
                try
                {
                    File.WriteAllText(version, "{\"versionName\":\"1.0\",\"versionCode\":\"1\",\"releaseDate\":\"2026-01-01\"}");
                    phone.Do("tap " + N(screen, "版本更新"));
                    Assert.Contains("已是最新版本", phone.Do("wait 已是最新版本"));
                }
                finally
                {
                    // The original text is put back even when the assert fails, so the file names
                    // the newer version again.
                    File.WriteAllText(version, newer);
                }
            }
        }

        [Fact]
        public void LogOutForgetsTheAccount()
        {
            using (var phone = new Phone("zhangsan"))
            {
                // Logging out shows the login screen, and a new App started afterwards must stay
                // on it because the account is gone.
                Assert.Contains("==== 登录 ====", phone.Do("tap " + N(phone.Do("tap 5"), "退出登录")));
                Handset.Loop.Invoke(() => new App());
                Assert.Contains("==== 登录 ====", phone.Do("show"));
            }
        }
    }
}
