/*
 * Plain data holders: a heart count with its update time, wrapped together with a signal and a
 * palyTicks value.
 */
namespace Assets.Scripts.Model
{
    public class HeartModel
    {
        public int heartCnt { get; set; }
        public string updateTime { get; set; }
    }
    public class HeartApiModel
    {
        public int signal { get; set; }
        public HeartModel heart { get; set; }

        public long palyTicks { get; set; }
    }
}
