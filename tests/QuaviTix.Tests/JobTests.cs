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
    }
}
