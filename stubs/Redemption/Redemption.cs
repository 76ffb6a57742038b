// Stand-in for Outlook Redemption, a COM library that can't be had here. The dialog declares
// fields of these types and calls no member of them, so they are names only.
namespace Redemption
{
    public class RDOSessionClass { }

    public class RDOMail { }

    public class RDOContactItem { }

    public class RDOAppointmentItem { }

    public class RDOTaskItem { }

    public class RDOFolder { }

    public class RDOPstStore { }
}
