/*
 * The callback signature Dbase triggers use, called with the field name and an array holding its
 * value.
 */
namespace Logic
{
    public delegate void Task(object para, object[] list);
}
