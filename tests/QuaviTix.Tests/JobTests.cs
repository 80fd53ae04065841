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
                phone.Do("type 1 zhangsan");
                phone.Do("type 2 123456");
                phone.Do("type 3 " + Captcha());
                phone.Do("tap 5");
                Assert.Contains("*首页", phone.Do("wait 首页"));
                Assert.Contains("示例路东段旧城改造项目", phone.Do("wait 示例路东段旧城改造项目"));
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
                Assert.Contains("toast: 请将信息输入完整", phone.Do("tap 5"));
                phone.Do("type 2 123456");
                phone.Do("type 3 " + ((int.Parse(Captcha()) + 1) % 10000).ToString("D4"));
                phone.Do("tap 5");
                Assert.Contains("toast: Server:验证码错误", phone.Do("wait Server:"));
                Assert.Contains("登录", phone.Do("show"));
            }
        }

        [Fact]
        public void RegisterChecksTheFormThenChoosesTheProject()
        {
            using (var phone = new Phone())
            {
                var screen = phone.Do("tap 6");
                Assert.Contains("toast: 查看用户协议", phone.Do("tap " + N(screen, "《用户协议》")));
                Assert.Contains("toast: 查看隐私政策", phone.Do("tap " + N(screen, "《隐私政策》")));
                phone.Do("type 1 wangwu");
                phone.Do("type 2 13900000009");
                phone.Do("type 3 abc123");
                phone.Do("type 4 abc124");
                phone.Do("type 5 " + Captcha());
                Assert.Contains("toast: 需要先同意相关用户协议及隐私政策", phone.Do("tap " + N(screen, "button: 注册")));
                Assert.Contains("[x]", phone.Do("tap " + N(screen, "▸")));
                Assert.Contains("toast: 密码前后输入不一致", phone.Do("tap " + N(screen, "button: 注册")));
                phone.Do("type 4 abc123");
                phone.Do("type 1 zhangsan");
                phone.Do("type 5 " + Captcha());
                phone.Do("tap " + N(screen, "button: 注册"));
                Assert.Contains("toast: Server:该昵称已被注册", phone.Do("wait Server:"));
                phone.Do("type 1 wangwu");
                phone.Do("type 5 " + Captcha());
                phone.Do("tap " + N(screen, "button: 注册"));
                screen = phone.Do("wait 示例河片区");
                Assert.Contains("picker 征收项目", screen);
                Assert.Contains("toast: 请选择征收项目", phone.Do("tap " + N(screen, "保存")));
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
                var screen = phone.Do("show");
                Assert.Contains("补偿方案", screen);
                Assert.Contains("carousel 1/4", screen);
                screen = phone.Do("swipe " + N(screen, "carousel 1/2") + " 1");
                screen = phone.Do("wait 河畔家园房源公布");
                Assert.Contains("示例河片区棚户区改造项目", screen);
                Assert.DoesNotContain("滨河安置小区房源公布", screen);
                screen = phone.Do("tap " + N(screen, "示例河片区棚户区改造项目"));
                Assert.Contains("棚户区改造", phone.Do("wait 棚户区改造"));
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "河畔家园房源公布"));
                Assert.Contains("河畔家园", phone.Do("wait 临近地铁站"));
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "示例河片区房屋征收公告"));
                Assert.Contains("访问次数", phone.Do("wait 访问次数"));
                phone.Do("back");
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
                var screen = phone.Do("swipe " + N(phone.Do("show"), "carousel 1/4") + " 1");
                phone.Do("tap " + N(screen, "征收动态"));
                screen = phone.Do("wait 第7号");
                Assert.Contains("carousel 1/2", screen);
                Assert.DoesNotContain("第6号", screen);
                screen = phone.Do("end " + N(screen, "list"));
                Assert.Contains("第1号", phone.Do("wait 第1号"));
                screen = phone.Do("pull " + N(screen, "list"));
                screen = phone.Do("wait 第7号");
                Assert.DoesNotContain("第6号", screen);
                screen = phone.Do("tap " + N(screen, "第25号"));
                Assert.Contains("第25号的正文", phone.Do("wait 正文"));
            }
        }

        [Fact]
        public void GatedChannelOffersAnUnboundResidentTheBinding()
        {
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
                screen = phone.Do("tap " + N(screen, "政策解读"));
                screen = phone.Do("wait 补偿方案政策解读");
                Assert.DoesNotContain("省级房屋征收政策汇编", screen);
                phone.Do("tap " + N(screen, "补偿方案政策解读"));
                Assert.Contains("补偿方案政策解读的正文", phone.Do("wait 正文"));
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
                Assert.Contains("toast: 文件下载成功", phone.Do("tap " + N(screen, "form.doc")));
                screen = phone.Do("tap " + N(phone.Do("show"), "toolbar: 附件"));
                phone.Do("tap " + N(screen, "plan.pdf"));
                Assert.Contains("pdf: 591 bytes, starts %PDF", phone.Do("wait pdf: 591"));
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "toolbar: 评论"));
                Assert.Contains("toast: 请输入内容", phone.Do("tap " + N(screen, "toolbar: 提交")));
                phone.Do("type " + N(screen, "editor") + " 补偿标准是否包含装修");
                Assert.Contains("toast: 提交成功", phone.Do("tap " + N(screen, "toolbar: 提交")));
                Assert.Contains("访问次数", phone.Do("show"));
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
                screen = phone.Do("pull " + N(screen, "pull to refresh"));
                Assert.Contains("2027年旧城改造计划", phone.Do("tap " + N(screen, "规划与计划")));
                screen = phone.Do("tap " + N(phone.Do("show"), "项目概况"));
                phone.Do("tap " + N(screen, "示例河片区棚户区改造项目"));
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
                Assert.Contains("滨河小区社会租赁房源", phone.Do("tap " + N(screen, "社会租赁出售房源信息")));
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
                screen = phone.Do("tap " + N(screen, "(image)"));
                Assert.Contains("files/room-a.jpg", screen);
                Assert.Contains("files/room-b.jpg A户型", screen);
                phone.Do("back");
                screen = phone.Do("tap " + N(phone.Do("show"), "选房结果"));
                Assert.Contains("1单元", screen);
                screen = phone.Do("tap " + N(screen, "201"));
                Assert.Contains("选房人：赵六,赵七", screen);
                Assert.Contains("房屋面积：89.5平方米", screen);
                phone.Do("answer 0");
                screen = phone.Do("tap " + N(phone.Do("show"), "1栋"));
                phone.Do("tap " + N(screen, "2栋"));
                screen = phone.Do("wait 301");
                Assert.DoesNotContain("201", screen);
                Assert.Contains("选房人：钱八", phone.Do("tap " + N(screen, "301")));
            }
        }
    }
}
