/*
 * Login-related Simple_Msg types. ShowLoginMsg carries an account and a password.
 */
using UnityEngine;

public class ShowLoginViewMsg : Simple_Msg
{
}

public class GetPayViewMsg : Simple_Msg
{
    public int id;
}

public class ShowLoginMsg : Simple_Msg
{
    public string passwd;

    public string account;
}
