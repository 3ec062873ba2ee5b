namespace SimpleCocos
{
    /// <summary>
    /// Z-orders for menus and captions, above the 0 to 5 that TheGame uses, so they draw over the
    /// items.
    /// </summary>
    enum Z_Order
    {
        Menu = 10,
        Info = 11
    }
}
