-- DBScriptPath:CreateDBProcedure. Run by CommonManager.CreateCommonDbAsync on database "-1" (postgres)
-- before it calls proc_createnewdatabase; CommonDB.sql defines the same procedure in the common
-- database, where RegisterFirstTemplateTenantAsync calls it for the template tenant's database.
-- CREATE DATABASE cannot run inside a procedure or transaction, so the procedure sends it over a
-- dblink connection back to this server (same address, port and user; the password is Pswd).
create extension if not exists dblink;

create or replace procedure proc_createnewdatabase(dbname text, pswd text)
language plpgsql
as $$
begin
    if not exists (select 1 from pg_database where datname = dbname) then
        perform dblink_exec(
            format('host=%s port=%s dbname=%s user=%s password=%s',
                   coalesce(host(inet_server_addr()), 'localhost'), coalesce(inet_server_port(), 5432),
                   '''' || replace(replace(current_database(), '\', '\\'), '''', '\''') || '''',
                   '''' || replace(replace(current_user, '\', '\\'), '''', '\''') || '''',
                   '''' || replace(replace(coalesce(pswd, ''), '\', '\\'), '''', '\''') || ''''),
            format('create database %I', dbname));
    end if;
end
$$;
