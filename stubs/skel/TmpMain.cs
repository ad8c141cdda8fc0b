public static class TmpMain { public static void Main() {} }
