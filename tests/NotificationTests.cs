/*
 * Checks that the static notification center delivers a post only to listeners of the posted type,
 * hands over the post's data, and stops delivery once the listener is removed.
 */
using System.Collections.Generic;
using Xunit;

public class NotificationTests
{
    [Fact]
    public void ListenersGetPostsOfTheirTypeWithTheDataAndNoneAfterRemoval()
    {
        var got = new List<object>();
        void Listener(Notification note) => got.Add(note.Data);
        GenericNotificationCenter<NotificationType, Notification>.AddListener(Listener, NotificationType.RollerActive);

        GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.RollerActive, "rider");
        // The post of another type and the post made after removal must both be missed, so got
        // ends up holding only "rider".
        GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.RollerDeactive, "other");
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(Listener, NotificationType.RollerActive);
        GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.RollerActive, "late");

        Assert.Equal(new object[] { "rider" }, got);
    }
}
