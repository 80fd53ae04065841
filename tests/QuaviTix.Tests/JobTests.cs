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
    }
}
