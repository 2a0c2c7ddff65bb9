-- The least the program needs to start: the user types the code compares against and one
-- active admin user. Sign in as "admin" (or admin@example.com) with the password ChangeMe!123,
-- then change it at once. The password is stored as System.Web.Helpers.Crypto.HashPassword
-- gives it, which UserService checks with Crypto.VerifyHashedPassword.

INSERT INTO "UserTypes" ("Id", "Name", "HasWritePermission") VALUES (1, 'admin', 1);
INSERT INTO "UserTypes" ("Id", "Name", "HasWritePermission") VALUES (2, 'viewer', 0);

INSERT INTO "Contacts" ("Id", "FirstName", "Name", "Email", "DateCreated", "DateModified", "IsEnabled")
VALUES (1, 'Admin', 'Admin', 'admin@example.com', '2024-01-01 00:00:00', '2024-01-01 00:00:00', 1);

INSERT INTO "Users" ("Id", "UserName", "Password", "DateCreated", "DateModified", "UserType_Id", "Contact_Id", "IsActive", "PasswordChangeRequiredOnNextLogin")
VALUES (1, 'admin', 'AN2pXFhSxjUt/3so3xEsSr5q0GaU+BrJ5xoalIZSyN4Ns1pR6JeGRKQYNd/Bzgjf6w==', '2024-01-01 00:00:00', '2024-01-01 00:00:00', 1, 1, 1, 1);
