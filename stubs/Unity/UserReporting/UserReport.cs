// Stand-in for Unity's user reporting client: the report object.
namespace Unity.Cloud.UserReporting
{
    public class UserReport
    {
    }
}
