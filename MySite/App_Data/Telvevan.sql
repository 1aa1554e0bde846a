CREATE TABLE [User] (
    UserName TEXT,
    Phone TEXT,
    QQ TEXT,
    Email TEXT,
    Opinions TEXT,
    CreateDateTime TEXT
);
